<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="view_mobile.aspx.cs" Inherits="OWA.view_mobile" %>
