<%@ Application Inherits="Lucene.Global" Language="C#" %>
