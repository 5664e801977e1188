<%@ Page Language="C#" Inherits="getDB_updateNetWorkCardInfo" %>
