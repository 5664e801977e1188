<%@ Page Language="C#" Inherits="m_hiddenMvList" %>
