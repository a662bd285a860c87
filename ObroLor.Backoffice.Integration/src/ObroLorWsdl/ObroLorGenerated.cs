namespace ObroLor.Backoffice.Integration.ObroLorWsdl {


[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
[System.Runtime.Serialization.DataContractAttribute(Name="ValidarRecarga_Ret", Namespace="http://www.amtu.com.br/recargaoffline")]
[System.SerializableAttribute()]
public class ValidarRecarga_Ret : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged
{
    [System.NonSerializedAttribute()]
    private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

    private int codigo_RetField;

    private System.DateTime dataHora_RetField;

    [System.Runtime.Serialization.OptionalFieldAttribute()]
    private string uuid_RetField;

    private System.Nullable<int> tipoCartao_RetField;

    [System.Runtime.Serialization.OptionalFieldAttribute()]
    private string nomePortadorCartao_RetField;

    private System.Nullable<decimal> valorMinRec_RetField;

    private System.Nullable<decimal> valorMaxRec_RetField;

    [System.Runtime.Serialization.OptionalFieldAttribute()]
    private string msgOriginal_RetField;

    [global::System.ComponentModel.BrowsableAttribute(false)]
    public System.Runtime.Serialization.ExtensionDataObject ExtensionData
    {
        get
        {
            return this.extensionDataField;
        }
        set
        {
            this.extensionDataField = value;
        }
    }
    
    /// <remarks/>
    [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
    public int codigo_Ret
    {
        get
        {
            return this.codigo_RetField;
        }
        set
        {
            if ((this.codigo_RetField.Equals(value) != true))
            {
                this.codigo_RetField = value;
                this.RaisePropertyChanged("codigo_Ret");
            }
        }
    }

    /// <remarks/>
    [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
    public System.DateTime dataHora_Ret
    {
        get
        {
            return this.dataHora_RetField;
        }
        set
        {
            if ((this.dataHora_RetField.Equals(value) != true))
            {
                this.dataHora_RetField = value;
                this.RaisePropertyChanged("dataHora_Ret");
            }
        }
    }
    
    /// <remarks/>
    [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
    public string uuid_Ret
    {
        get
        {
            return this.uuid_RetField;
        }
        set
        {
            if ((object.ReferenceEquals(this.uuid_RetField, value) != true))
            {
                this.uuid_RetField = value;
                this.RaisePropertyChanged("uuid_Ret");
            }
        }
    }
    
    /// <remarks/>
    [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=3)]
    public System.Nullable<int> tipoCartao_Ret
    {
        get
        {
            return this.tipoCartao_RetField;
        }
        set
        {
            if ((this.tipoCartao_RetField.Equals(value) != true))
            {
                this.tipoCartao_RetField = value;
                this.RaisePropertyChanged("tipoCartao_Ret");
            }
        }
    }
    
    /// <remarks/>
    [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
    public string nomePortadorCartao_Ret
    {
        get
        {
            return this.nomePortadorCartao_RetField;
        }
        set
        {
            if ((object.ReferenceEquals(this.nomePortadorCartao_RetField, value) != true))
            {
                this.nomePortadorCartao_RetField = value;
                this.RaisePropertyChanged("nomePortadorCartao_Ret");
            }
        }
    }
    
    /// <remarks/>
    [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=5)]
    public System.Nullable<decimal> valorMinRec_Ret
    {
        get
        {
            return this.valorMinRec_RetField;
        }
        set
        {
            if ((this.valorMinRec_RetField.Equals(value) != true))
            {
                this.valorMinRec_RetField = value;
                this.RaisePropertyChanged("valorMinRec_Ret");
            }
        }
    }
    
    /// <remarks/>
    [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=6)]
    public System.Nullable<decimal> valorMaxRec_Ret
    {
        get
        {
            return this.valorMaxRec_RetField;
        }
        set
        {
            if ((this.valorMaxRec_RetField.Equals(value) != true))
            {
                this.valorMaxRec_RetField = value;
                this.RaisePropertyChanged("valorMaxRec_Ret");
            }
        }
    }
    
    /// <remarks/>
    [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=7)]
    public string msgOriginal_Ret
    {
        get
        {
            return this.msgOriginal_RetField;
        }
        set
        {
            if ((object.ReferenceEquals(this.msgOriginal_RetField, value) != true))
            {
                this.msgOriginal_RetField = value;
                this.RaisePropertyChanged("msgOriginal_Ret");
            }
        }
    }

    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

    protected void RaisePropertyChanged(string propertyName)
    {
        System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
        if ((propertyChanged != null))
        {
            propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
[System.Runtime.Serialization.DataContractAttribute(Name="ValidarRecarga2_Ret", Namespace="http://www.amtu.com.br/recargaoffline")]
[System.SerializableAttribute()]
public class ValidarRecarga2_Ret : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged
{
    [System.NonSerializedAttribute()]
    private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

    private int codigo_RetField;

    private System.DateTime dataHora_RetField;

    [System.Runtime.Serialization.OptionalFieldAttribute()]
    private string uuid_RetField;

    [System.Runtime.Serialization.OptionalFieldAttribute()]
    private string codExtCartao_RetField;

    private System.Nullable<int> tipoCartao_RetField;

    [System.Runtime.Serialization.OptionalFieldAttribute()]
    private string nomePortadorCartao_RetField;

    private System.Nullable<decimal> valorMinRec_RetField;

    private System.Nullable<decimal> valorMaxRec_RetField;

    [System.Runtime.Serialization.OptionalFieldAttribute()]
    private string msgOriginal_RetField;

    [global::System.ComponentModel.BrowsableAttribute(false)]
    public System.Runtime.Serialization.ExtensionDataObject ExtensionData
    {
        get
        {
            return this.extensionDataField;
        }
        set
        {
            this.extensionDataField = value;
        }
    }
    
    /// <remarks/>
    [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
    public int codigo_Ret
    {
        get
        {
            return this.codigo_RetField;
        }
        set
        {
            if ((this.codigo_RetField.Equals(value) != true))
            {
                this.codigo_RetField = value;
                this.RaisePropertyChanged("codigo_Ret");
            }
        }
    }

    /// <remarks/>
    [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
    public System.DateTime dataHora_Ret
    {
        get
        {
            return this.dataHora_RetField;
        }
        set
        {
            if ((this.dataHora_RetField.Equals(value) != true))
            {
                this.dataHora_RetField = value;
                this.RaisePropertyChanged("dataHora_Ret");
            }
        }
    }
    
    /// <remarks/>
    [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
    public string uuid_Ret
    {
        get
        {
            return this.uuid_RetField;
        }
        set
        {
            if ((object.ReferenceEquals(this.uuid_RetField, value) != true))
            {
                this.uuid_RetField = value;
                this.RaisePropertyChanged("uuid_Ret");
            }
        }
    }
    
    /// <remarks/>
    [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
    public string codExtCartao_Ret
    {
        get
        {
            return this.codExtCartao_RetField;
        }
        set
        {
            if ((object.ReferenceEquals(this.codExtCartao_RetField, value) != true))
            {
                this.codExtCartao_RetField = value;
                this.RaisePropertyChanged("codExtCartao_Ret");
            }
        }
    }
    
    /// <remarks/>
    [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=4)]
    public System.Nullable<int> tipoCartao_Ret
    {
        get
        {
            return this.tipoCartao_RetField;
        }
        set
        {
            if ((this.tipoCartao_RetField.Equals(value) != true))
            {
                this.tipoCartao_RetField = value;
                this.RaisePropertyChanged("tipoCartao_Ret");
            }
        }
    }
    
    /// <remarks/>
    [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=5)]
    public string nomePortadorCartao_Ret
    {
        get
        {
            return this.nomePortadorCartao_RetField;
        }
        set
        {
            if ((object.ReferenceEquals(this.nomePortadorCartao_RetField, value) != true))
            {
                this.nomePortadorCartao_RetField = value;
                this.RaisePropertyChanged("nomePortadorCartao_Ret");
            }
        }
    }
    
    /// <remarks/>
    [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=6)]
    public System.Nullable<decimal> valorMinRec_Ret
    {
        get
        {
            return this.valorMinRec_RetField;
        }
        set
        {
            if ((this.valorMinRec_RetField.Equals(value) != true))
            {
                this.valorMinRec_RetField = value;
                this.RaisePropertyChanged("valorMinRec_Ret");
            }
        }
    }
    
    /// <remarks/>
    [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=7)]
    public System.Nullable<decimal> valorMaxRec_Ret
    {
        get
        {
            return this.valorMaxRec_RetField;
        }
        set
        {
            if ((this.valorMaxRec_RetField.Equals(value) != true))
            {
                this.valorMaxRec_RetField = value;
                this.RaisePropertyChanged("valorMaxRec_Ret");
            }
        }
    }
    
    /// <remarks/>
    [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=8)]
    public string msgOriginal_Ret
    {
        get
        {
            return this.msgOriginal_RetField;
        }
        set
        {
            if ((object.ReferenceEquals(this.msgOriginal_RetField, value) != true))
            {
                this.msgOriginal_RetField = value;
                this.RaisePropertyChanged("msgOriginal_Ret");
            }
        }
    }

    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

    protected void RaisePropertyChanged(string propertyName)
    {
        System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
        if ((propertyChanged != null))
        {
            propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
[System.Runtime.Serialization.DataContractAttribute(Name="RealizarRecarga_Ret", Namespace="http://www.amtu.com.br/recargaoffline")]
[System.SerializableAttribute()]
public class RealizarRecarga_Ret : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged
{
    [System.NonSerializedAttribute()]
    private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

    private int codigo_RetField;

    private System.DateTime dataHora_RetField;

    [System.Runtime.Serialization.OptionalFieldAttribute()]
    private string uuid_RetField;

    [System.Runtime.Serialization.OptionalFieldAttribute()]
    private string msgOriginal_RetField;

    [global::System.ComponentModel.BrowsableAttribute(false)]
    public System.Runtime.Serialization.ExtensionDataObject ExtensionData
    {
        get
        {
            return this.extensionDataField;
        }
        set
        {
            this.extensionDataField = value;
        }
    }
    
    /// <remarks/>
    [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
    public int codigo_Ret
    {
        get
        {
            return this.codigo_RetField;
        }
        set
        {
            if ((this.codigo_RetField.Equals(value) != true))
            {
                this.codigo_RetField = value;
                this.RaisePropertyChanged("codigo_Ret");
            }
        }
    }

    /// <remarks/>
    [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
    public System.DateTime dataHora_Ret
    {
        get
        {
            return this.dataHora_RetField;
        }
        set
        {
            if ((this.dataHora_RetField.Equals(value) != true))
            {
                this.dataHora_RetField = value;
                this.RaisePropertyChanged("dataHora_Ret");
            }
        }
    }
    
    /// <remarks/>
    [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
    public string uuid_Ret
    {
        get
        {
            return this.uuid_RetField;
        }
        set
        {
            if ((object.ReferenceEquals(this.uuid_RetField, value) != true))
            {
                this.uuid_RetField = value;
                this.RaisePropertyChanged("uuid_Ret");
            }
        }
    }
    
    /// <remarks/>
    [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
    public string msgOriginal_Ret
    {
        get
        {
            return this.msgOriginal_RetField;
        }
        set
        {
            if ((object.ReferenceEquals(this.msgOriginal_RetField, value) != true))
            {
                this.msgOriginal_RetField = value;
                this.RaisePropertyChanged("msgOriginal_Ret");
            }
        }
    }

    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

    protected void RaisePropertyChanged(string propertyName)
    {
        System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
        if ((propertyChanged != null))
        {
            propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
[System.Runtime.Serialization.DataContractAttribute(Name="ConfirmarRecarga_Ret", Namespace="http://www.amtu.com.br/recargaoffline")]
[System.SerializableAttribute()]
public class ConfirmarRecarga_Ret : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged
{
    [System.NonSerializedAttribute()]
    private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

    private int codigo_RetField;

    private System.DateTime dataHora_RetField;

    [System.Runtime.Serialization.OptionalFieldAttribute()]
    private string uuid_RetField;

    [System.Runtime.Serialization.OptionalFieldAttribute()]
    private string msgOriginal_RetField;

    [global::System.ComponentModel.BrowsableAttribute(false)]
    public System.Runtime.Serialization.ExtensionDataObject ExtensionData
    {
        get
        {
            return this.extensionDataField;
        }
        set
        {
            this.extensionDataField = value;
        }
    }
    
    /// <remarks/>
    [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
    public int codigo_Ret
    {
        get
        {
            return this.codigo_RetField;
        }
        set
        {
            if ((this.codigo_RetField.Equals(value) != true))
            {
                this.codigo_RetField = value;
                this.RaisePropertyChanged("codigo_Ret");
            }
        }
    }

    /// <remarks/>
    [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
    public System.DateTime dataHora_Ret
    {
        get
        {
            return this.dataHora_RetField;
        }
        set
        {
            if ((this.dataHora_RetField.Equals(value) != true))
            {
                this.dataHora_RetField = value;
                this.RaisePropertyChanged("dataHora_Ret");
            }
        }
    }
    
    /// <remarks/>
    [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
    public string uuid_Ret
    {
        get
        {
            return this.uuid_RetField;
        }
        set
        {
            if ((object.ReferenceEquals(this.uuid_RetField, value) != true))
            {
                this.uuid_RetField = value;
                this.RaisePropertyChanged("uuid_Ret");
            }
        }
    }
    
    /// <remarks/>
    [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
    public string msgOriginal_Ret
    {
        get
        {
            return this.msgOriginal_RetField;
        }
        set
        {
            if ((object.ReferenceEquals(this.msgOriginal_RetField, value) != true))
            {
                this.msgOriginal_RetField = value;
                this.RaisePropertyChanged("msgOriginal_Ret");
            }
        }
    }

    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

    protected void RaisePropertyChanged(string propertyName)
    {
        System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
        if ((propertyChanged != null))
        {
            propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
[System.Runtime.Serialization.DataContractAttribute(Name="ConsultarSaldo_Ret", Namespace="http://www.amtu.com.br/recargaoffline")]
[System.SerializableAttribute()]
public class ConsultarSaldo_Ret : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged
{
    [System.NonSerializedAttribute()]
    private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

    private int codigo_RetField;

    private System.DateTime dataHora_RetField;

    [System.Runtime.Serialization.OptionalFieldAttribute()]
    private string uuid_RetField;

    private System.Nullable<decimal> valorsaldo_RetField;

    private System.Nullable<System.DateTime> dataHoraSaldo_RetField;

    [System.Runtime.Serialization.OptionalFieldAttribute()]
    private string msgOriginal_RetField;

    [global::System.ComponentModel.BrowsableAttribute(false)]
    public System.Runtime.Serialization.ExtensionDataObject ExtensionData
    {
        get
        {
            return this.extensionDataField;
        }
        set
        {
            this.extensionDataField = value;
        }
    }
    
    /// <remarks/>
    [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
    public int codigo_Ret
    {
        get
        {
            return this.codigo_RetField;
        }
        set
        {
            if ((this.codigo_RetField.Equals(value) != true))
            {
                this.codigo_RetField = value;
                this.RaisePropertyChanged("codigo_Ret");
            }
        }
    }

    /// <remarks/>
    [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
    public System.DateTime dataHora_Ret
    {
        get
        {
            return this.dataHora_RetField;
        }
        set
        {
            if ((this.dataHora_RetField.Equals(value) != true))
            {
                this.dataHora_RetField = value;
                this.RaisePropertyChanged("dataHora_Ret");
            }
        }
    }
    
    /// <remarks/>
    [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
    public string uuid_Ret
    {
        get
        {
            return this.uuid_RetField;
        }
        set
        {
            if ((object.ReferenceEquals(this.uuid_RetField, value) != true))
            {
                this.uuid_RetField = value;
                this.RaisePropertyChanged("uuid_Ret");
            }
        }
    }
    
    /// <remarks/>
    [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
    public System.Nullable<decimal> valorsaldo_Ret
    {
        get
        {
            return this.valorsaldo_RetField;
        }
        set
        {
            if ((this.valorsaldo_RetField.Equals(value) != true))
            {
                this.valorsaldo_RetField = value;
                this.RaisePropertyChanged("valorsaldo_Ret");
            }
        }
    }
    
    /// <remarks/>
    [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=4)]
    public System.Nullable<System.DateTime> dataHoraSaldo_Ret
    {
        get
        {
            return this.dataHoraSaldo_RetField;
        }
        set
        {
            if ((this.dataHoraSaldo_RetField.Equals(value) != true))
            {
                this.dataHoraSaldo_RetField = value;
                this.RaisePropertyChanged("dataHoraSaldo_Ret");
            }
        }
    }
    
    /// <remarks/>
    [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=5)]
    public string msgOriginal_Ret
    {
        get
        {
            return this.msgOriginal_RetField;
        }
        set
        {
            if ((object.ReferenceEquals(this.msgOriginal_RetField, value) != true))
            {
                this.msgOriginal_RetField = value;
                this.RaisePropertyChanged("msgOriginal_Ret");
            }
        }
    }

    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

    protected void RaisePropertyChanged(string propertyName)
    {
        System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
        if ((propertyChanged != null))
        {
            propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
}
