<%@ Page Language="C#" Inherits="lanbedexAdmin_web_ajax" %>
