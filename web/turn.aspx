<%@ Page Language="C#" Inherits="turn" %>
<html><body><script type="text/javascript">window.location.href = "<%= ResolveUrl("~/" + turnWap()) %>";</script></body></html>
