<%@ Page Language="C#" Inherits="lanbedexAdmin_Default" %>
