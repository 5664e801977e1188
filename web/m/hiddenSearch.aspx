<%@ Page Language="C#" Inherits="m_hiddenSearch" %>
