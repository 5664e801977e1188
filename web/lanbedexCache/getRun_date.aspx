<%@ Page Language="C#" Inherits="getRun_date" %>
