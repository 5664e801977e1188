<%@ Page Language="C#" Inherits="getDB_updatePwd" %>
