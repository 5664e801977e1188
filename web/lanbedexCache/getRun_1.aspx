<%@ Page Language="C#" Inherits="getRun_1" %>
