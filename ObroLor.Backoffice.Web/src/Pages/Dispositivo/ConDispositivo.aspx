<%@ Page Title="Dispositivos" Language="C#" MasterPageFile="~/Library/MasterPages/Consulta.master" Inherits="ObroLor.Backoffice.Web.Pages.Dispositivo.ConDispositivo" %>

<asp:Content ID="Toolbar" ContentPlaceHolderID="ConsultaToolbar" runat="server">
    <dx:ASPxMenu ID="PageToolbar" runat="server" OnItemClick="PageToolbar_ItemClick">
        <Items>
            <dx:MenuItem Name="Incluir" Text="Incluir" />
            <dx:MenuItem Name="Alterar" Text="Alterar" />
            <dx:MenuItem Name="Visualizar" Text="Visualizar" />
            <dx:MenuItem Name="Excluir" Text="Excluir" />
            <dx:MenuItem Name="Atualizar" Text="Atualizar" />
        </Items>
    </dx:ASPxMenu>
</asp:Content>

<asp:Content ID="Conteudo" ContentPlaceHolderID="ConsultaContent" runat="server">
    <dx:ASPxGridView ID="grdConsulta" runat="server" KeyFieldName="Dispositivo_Id">
        <Columns>
            <dx:GridViewDataTextColumn FieldName="Dispositivo_Id" Caption="Código" />
            <dx:GridViewDataTextColumn FieldName="Descricao" Caption="Descrição" />
            <dx:GridViewDataTextColumn FieldName="Serial" Caption="Serial" />
            <dx:GridViewDataTextColumn FieldName="TipoDisp" Caption="Tipo" />
            <dx:GridViewDataTextColumn FieldName="UsuarioAutonomo_Nome" Caption="Operador" />
            <dx:GridViewDataTextColumn FieldName="Tempo_Sessao" Caption="Tempo de Sessão" />
            <dx:GridViewDataTextColumn FieldName="Situacao" Caption="Situação" />
        </Columns>
        <SettingsPager PageSize="20" />
    </dx:ASPxGridView>
</asp:Content>
