<%@ Page Language="C#" Inherits="wapPlayList" %>
