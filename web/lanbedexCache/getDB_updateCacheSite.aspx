<%@ Page Language="C#" Inherits="getDB_updateCacheSite" %>
