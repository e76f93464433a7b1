<%@ WebService Language="C#" Class="EmployeeService" %>
