<%@ Page Language="C#" MasterPageFile="~/Library/MasterPages/Base.master" Inherits="ObroLor.Backoffice.Web.Login" %>
<asp:Content ContentPlaceHolderID="body" runat="server">
    <asp:ScriptManager ID="ScriptManager" runat="server" />
    <h2>Backoffice Recarga Fácil</h2>
    <asp:UpdatePanel ID="UpdatePanel" runat="server">
        <ContentTemplate>
            <dx:ASPxFormLayout ID="FormLayout" runat="server">
                <Items>
                    <dx:LayoutItem FieldName="Login" Caption="Login">
                        <LayoutItemNestedControlCollection>
                            <dx:LayoutItemNestedControlContainer runat="server">
                                <dx:ASPxLabel ID="lblLogin" runat="server" Visible="false" />
                                <dx:ASPxTextBox ID="txtLogin" runat="server" />
                                <asp:LinkButton ID="TrocarLogin" runat="server" Text="Trocar login" Visible="false" OnClick="TrocarLogin_Click" />
                            </dx:LayoutItemNestedControlContainer>
                        </LayoutItemNestedControlCollection>
                    </dx:LayoutItem>
                    <dx:LayoutItem FieldName="Senha" Caption="Senha">
                        <LayoutItemNestedControlCollection>
                            <dx:LayoutItemNestedControlContainer runat="server">
                                <dx:ASPxButtonEdit ID="txtSenha" runat="server" Password="true" />
                            </dx:LayoutItemNestedControlContainer>
                        </LayoutItemNestedControlCollection>
                    </dx:LayoutItem>
                    <dx:LayoutItem FieldName="Lembrar" ShowCaption="False">
                        <LayoutItemNestedControlCollection>
                            <dx:LayoutItemNestedControlContainer runat="server">
                                <dx:ASPxCheckBox ID="RememberMeCheckBox" runat="server" Text="Lembrar meu login" />
                                <asp:LinkButton ID="btnEsqueciSenha" runat="server" Text="Esqueci minha senha" OnClick="btnEsqueciSenha_Click" />
                            </dx:LayoutItemNestedControlContainer>
                        </LayoutItemNestedControlCollection>
                    </dx:LayoutItem>
                </Items>
            </dx:ASPxFormLayout>
            <div id="GeneralErrorDiv" runat="server"></div>
            <dx:ASPxButton ID="SignInButton" runat="server" Text="Entrar" OnClick="SignInButton_Click" />
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:UpdateProgress ID="UpdateProgress" runat="server" AssociatedUpdatePanelID="UpdatePanel">
        <ProgressTemplate>Aguarde...</ProgressTemplate>
    </asp:UpdateProgress>
</asp:Content>
