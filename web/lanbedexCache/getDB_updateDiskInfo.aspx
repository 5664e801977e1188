<%@ Page Language="C#" Inherits="getDB_updateDiskInfo" %>
