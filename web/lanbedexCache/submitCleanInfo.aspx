<%@ Page Language="C#" Inherits="submitCleanInfo" %>
