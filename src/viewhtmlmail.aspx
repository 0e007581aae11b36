<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="viewhtmlmail.aspx.cs" Inherits="OWA.viewhtmlmail" %>
