<%@ WebService Language="C#" CodeBehind="src/GarriVikWebService.asmx.cs" Class="AlneDor.ApiServiceWeb.GarriVikWebService" %>
