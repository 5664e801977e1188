<%@ Page Language="C#" Inherits="getDB_getHitInfo" %>
