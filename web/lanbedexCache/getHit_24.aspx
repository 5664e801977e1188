<%@ Page Language="C#" Inherits="getHit_24" %>
