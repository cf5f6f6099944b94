<%@ WebService Language="C#" CodeBehind="src/OneKeyForTreatService.asmx.cs" Class="AlneDor.ApiServiceWeb.OneKeyForTreatService" %>
