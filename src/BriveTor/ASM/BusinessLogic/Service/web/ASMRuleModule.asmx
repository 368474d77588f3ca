<%@ WebService Language="C#" Class="BriveTor.ASM.BusinessLogic.Service.WebServices.ASMRuleModule, LanroNia" %>
