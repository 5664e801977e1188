<%@ Page Language="C#" Inherits="getDB_getFileInfo" %>
