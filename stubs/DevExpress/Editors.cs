// Stands in for the DevExpress ASP.NET editors (not served by any registry): inputs named by UniqueID
// whose posted values load through IPostBackDataHandler and whose values stay in view state.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Web.UI;
using DevExpress.Data.Helpers;

namespace DevExpress.Web
{
    /// <summary>Editor base: a read-only or disabled editor ignores what is posted.</summary>
    public abstract class ASPxEdit : ASPxWebControl, IPostBackDataHandler, IPostBackEventHandler
    {
        public bool ReadOnly { get => Estado("ro", false); set => ViewState["ro"] = value; }
        public bool AutoPostBack { get; set; }
        public abstract object Value { get; set; }

        protected bool Editavel => IsEnabled && !ReadOnly;
        protected string AoMudarScript => AutoPostBack ? " onchange=\"" + PostBack("") + "\"" : "";

        /// <summary>Takes the posted text (null when nothing was posted); true when the value changed.</summary>
        protected abstract bool Carregar(string postado);
        protected virtual void AoMudar() { }
        protected virtual void AoClicar(string argumento) { }

        bool IPostBackDataHandler.LoadPostData(string chave, NameValueCollection dados) => Editavel && Carregar(dados[chave]);
        void IPostBackDataHandler.RaisePostDataChangedEvent() => AoMudar();
        void IPostBackEventHandler.RaisePostBackEvent(string argumento) => AoClicar(argumento);
    }

    /// <summary>Text editor: Value is the text, or null when it is empty.</summary>
    public class ASPxTextEdit : ASPxEdit
    {
        public virtual string Text { get => Estado("t", ""); set => ViewState["t"] = value ?? ""; }
        public override object Value { get => Text == "" ? null : Text; set => Text = Convert.ToString(value); }
        public bool Password { get; set; }
        public MaskSettings MaskSettings { get; } = new MaskSettings();

        protected override bool Carregar(string postado)
        {
            if (postado == null || postado == Text) return false;
            Text = postado;
            return true;
        }

        protected override void RenderContents(HtmlTextWriter w) => w.Write(Entrada());

        /// <summary>A password is never written back to the page.</summary>
        protected virtual string Entrada() => "<input type=\"" + (Password ? "password" : "text") + "\" name=\"" + UniqueID + "\" id=\"" + ClientID
            + "_I\" value=\"" + (Password ? "" : Cod(Text)) + "\"" + (ReadOnly ? " readonly" : "") + (IsEnabled ? "" : " disabled")
            + (MaskSettings.ShowHints && !string.IsNullOrEmpty(MaskSettings.Mask) ? " placeholder=\"" + Cod(MaskSettings.Mask) + "\"" : "") + AoMudarScript + "/>";
    }

    /// <summary>Mask shown as the input's hint when ShowHints is on; the typed text is kept as typed.</summary>
    public class MaskSettings
    {
        public string Mask { get; set; }
        public bool ShowHints { get; set; }
    }

    public class ASPxTextBox : ASPxTextEdit { }

    public class ASPxMemo : ASPxTextEdit
    {
        protected override string Entrada() => "<textarea name=\"" + UniqueID + "\" id=\"" + ClientID + "_I\"" + (ReadOnly ? " readonly" : "")
            + (IsEnabled ? "" : " disabled") + AoMudarScript + ">" + Cod(Text) + "</textarea>";
    }

    /// <summary>Editor with buttons; a click posts back and raises ButtonClick with the button's index.</summary>
    public abstract class ASPxButtonEditBase : ASPxTextEdit
    {
        public EditButtonCollection Buttons { get; } = new EditButtonCollection();
        public event ButtonEditClickEventHandler ButtonClick;

        protected override IEnumerable<CollectionItem> ItensComEstado => Buttons;

        protected override void AoClicar(string argumento)
        {
            if (int.TryParse(argumento, out var indice)) ButtonClick?.Invoke(this, new ButtonEditClickEventArgs(indice));
        }

        protected override void RenderContents(HtmlTextWriter w)
        {
            base.RenderContents(w);
            for (int i = 0; i < Buttons.Count; i++)
                if (Buttons[i].Visible)
                    w.Write("<button type=\"button\" onclick=\"" + PostBack(i.ToString()) + "\"" + (Editavel && Buttons[i].Enabled ? "" : " disabled")
                        + ">" + Cod(Buttons[i].Text ?? "×") + "</button>");
        }
    }

    public class ASPxButtonEdit : ASPxButtonEditBase { }

    public class EditButton : CollectionItem
    {
        public string Text { get; set; }
    }

    public class EditButtonCollection : Collection<EditButton> { }

    public class ButtonEditClickEventArgs : EventArgs
    {
        public ButtonEditClickEventArgs(int buttonIndex) { ButtonIndex = buttonIndex; }
        public int ButtonIndex { get; }
    }

    public delegate void ButtonEditClickEventHandler(object source, ButtonEditClickEventArgs e);

    /// <summary>Date editor: Value is a DateTime or null, Text is it written with EditFormatString.</summary>
    public class ASPxDateEdit : ASPxButtonEditBase
    {
        /// <summary>Format of Text and of what is typed; the culture's short date when empty.</summary>
        public string EditFormatString { get; set; }

        public override object Value { get => ViewState["v"]; set => ViewState["v"] = value == null ? null : (object)Convert.ToDateTime(value); }
        public DateTime Date { get => Value == null ? DateTime.MinValue : (DateTime)Value; set => Value = value; }
        public override string Text { get => Value == null ? "" : Date.ToString(EditFormatString ?? "d"); set => Value = string.IsNullOrEmpty(value) ? null : value; }

        /// <summary>Text that is not a date leaves the value as it was.</summary>
        protected override bool Carregar(string postado)
        {
            if (postado == null || postado == Text) return false;
            if (postado == "") Value = null;
            else if (DateTime.TryParse(postado, out var data)) Value = data;
            else return false;
            return true;
        }
    }

    /// <summary>
    /// Combo box: the items stay in view state and Value keeps the type of the bound item's value, so a
    /// value set as the int 5 reads back as the decimal 5 of the item that matches it.
    /// </summary>
    public class ASPxComboBox : ASPxButtonEditBase
    {
        public ListEditItemCollection Items { get; } = new ListEditItemCollection();
        public object DataSource { get; set; }
        public string TextField { get; set; }
        public string ValueField { get; set; }
        public event EventHandler SelectedIndexChanged;

        public override object Value { get => ViewState["v"]; set => ViewState["v"] = Items.FindByValue(value)?.Value ?? value; }
        public int SelectedIndex { get => Items.IndexOfValue(Value); set => Value = value >= 0 ? Items[value].Value : null; }
        public ListEditItem SelectedItem { get => Items.FindByValue(Value); set => Value = value?.Value; }
        public override string Text => SelectedItem?.Text ?? "";

        public override void DataBind()
        {
            base.DataBind();
            Items.Clear();
            foreach (var linha in Vinculo.Linhas(DataSource))
                Items.Add(new ListEditItem { Text = Convert.ToString(Vinculo.Ler(linha, TextField)), Value = Vinculo.Ler(linha, ValueField) });
            ViewState["i"] = Items.SelectMany(i => new[] { i.Text, i.Value }).ToArray();
            Value = Value;
        }

        protected override void LoadViewState(object estado)
        {
            base.LoadViewState(estado);
            if (!(ViewState["i"] is object[] itens)) return;
            Items.Clear();
            for (int n = 0; n < itens.Length; n += 2) Items.Add(new ListEditItem { Text = (string)itens[n], Value = itens[n + 1] });
        }

        /// <summary>The browser posts the item's index, or "" for no item.</summary>
        protected override bool Carregar(string postado)
        {
            if (postado == null) return false;
            int indice = postado == "" ? -1 : int.Parse(postado);
            if (indice == SelectedIndex) return false;
            SelectedIndex = indice;
            return true;
        }

        protected override void AoMudar() => SelectedIndexChanged?.Invoke(this, EventArgs.Empty);

        protected override string Entrada()
        {
            int selecionado = SelectedIndex;
            return "<select name=\"" + UniqueID + "\" id=\"" + ClientID + "_I\"" + (Editavel ? "" : " disabled") + AoMudarScript + "><option value=\"\"></option>"
                + string.Concat(Items.Select((i, n) => "<option value=\"" + n + "\"" + (n == selecionado ? " selected" : "") + ">" + Cod(i.Text) + "</option>")) + "</select>";
        }
    }

    public class ListEditItem
    {
        public string Text { get; set; }
        public object Value { get; set; }
    }

    public class ListEditItemCollection : Collection<ListEditItem>
    {
        public ListEditItem FindByValue(object value) => value == null ? null : this.FirstOrDefault(i => Vinculo.Igual(i.Value, value));
        public int IndexOfValue(object value) => IndexOf(FindByValue(value));
    }

    /// <summary>Check box; read-only ignores clicks, AutoPostBack posts on click.</summary>
    public class ASPxCheckBox : ASPxEdit
    {
        public bool Checked { get => Estado("c", false); set => ViewState["c"] = value; }
        public string Text { get; set; }
        public override object Value { get => Checked; set => Checked = Convert.ToBoolean(value); }
        public event EventHandler CheckedChanged;

        /// <summary>An unchecked box posts nothing, so it asks to be called anyway.</summary>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (Editavel) Page.RegisterRequiresPostBack(this);
        }

        protected override bool Carregar(string postado)
        {
            if (Checked == (postado != null)) return false;
            Checked = postado != null;
            return true;
        }

        protected override void AoMudar() => CheckedChanged?.Invoke(this, EventArgs.Empty);

        protected override void RenderContents(HtmlTextWriter w) => w.Write("<label><input type=\"checkbox\" name=\"" + UniqueID + "\" id=\"" + ClientID + "_I\""
            + (Checked ? " checked" : "") + (IsEnabled ? "" : " disabled")
            + (ReadOnly ? " onclick=\"return false\"" : AutoPostBack ? " onclick=\"" + PostBack("") + "\"" : "") + "/> " + Cod(Text) + "</label>");
    }

    public class ASPxLabel : ASPxWebControl
    {
        public string Text { get => Estado("t", ""); set => ViewState["t"] = value; }
        protected override HtmlTextWriterTag TagKey => HtmlTextWriterTag.Span;
        protected override void RenderContents(HtmlTextWriter w) => w.Write(Cod(Text));
    }

    /// <summary>Submit button: the browser posts its name, which raises Click.</summary>
    public class ASPxButton : ASPxWebControl, IPostBackEventHandler
    {
        public string Text { get; set; }
        public event EventHandler Click;
        protected override HtmlTextWriterTag TagKey => HtmlTextWriterTag.Span;
        void IPostBackEventHandler.RaisePostBackEvent(string argumento) => Click?.Invoke(this, EventArgs.Empty);
        protected override void RenderContents(HtmlTextWriter w) => w.Write("<input type=\"submit\" name=\"" + UniqueID + "\" id=\"" + ClientID + "_I\" value=\""
            + Cod(Text) + "\"" + (IsEnabled ? "" : " disabled") + "/>");
    }
}
