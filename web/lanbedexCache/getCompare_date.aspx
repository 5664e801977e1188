<%@ Page Language="C#" Inherits="getCompare_date" %>
