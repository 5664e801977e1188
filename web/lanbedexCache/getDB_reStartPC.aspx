<%@ Page Language="C#" Inherits="getDB_reStartPC" %>
