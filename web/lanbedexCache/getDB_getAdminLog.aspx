<%@ Page Language="C#" Inherits="getDB_getAdminLog" %>
