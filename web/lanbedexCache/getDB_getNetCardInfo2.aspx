<%@ Page Language="C#" Inherits="lanbedexCache_getDB_getNetCardInfo2" %>
