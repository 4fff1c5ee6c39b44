<%@ Page Language="C#" AutoEventWireup="true" Inherits="HelpersTestWeb._Default" %>
<!DOCTYPE html>
<html>
<head><title>Common.Helpers scenarios</title></head>
<body>
    <form id="form1" runat="server">
        <asp:Button ID="btnScenario1" runat="server" Text="1. Customer list" OnClick="btnScenario1_Click" /><br />
        <asp:Button ID="btnScenario2" runat="server" Text="2. Insert customer ABC" OnClick="btnScenario2_Click" /><br />
        <asp:Button ID="btnScenario3" runat="server" Text="3. Customer data" OnClick="btnScenario3_Click" /><br />
        <asp:Button ID="btnScenario4" runat="server" Text="4. Calculation (10 / 0)" OnClick="btnScenario4_Click" /><br />
        <asp:Button ID="btnScenario5" runat="server" Text="5. Save invoice of 1200 for ABC" OnClick="btnScenario5_Click" /><br />
        <asp:Button ID="btnScenario6" runat="server" Text="6. Error in the page (20 / 0)" OnClick="btnScenario6_Click" /><br />
        <asp:GridView ID="GridView1" runat="server" />
        <asp:TextBox ID="TextBox1" runat="server" />
    </form>
</body>
</html>
