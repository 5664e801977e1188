<%@ Page Language="C#" Inherits="cmpPlayList" %>
