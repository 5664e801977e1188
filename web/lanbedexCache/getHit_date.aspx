<%@ Page Language="C#" Inherits="getHit_date" %>
