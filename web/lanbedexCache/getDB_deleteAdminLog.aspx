<%@ Page Language="C#" Inherits="getDB_deleteAdminLog" %>
