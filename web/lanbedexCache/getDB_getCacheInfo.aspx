<%@ Page Language="C#" Inherits="getDB_getCacheInfo" %>
