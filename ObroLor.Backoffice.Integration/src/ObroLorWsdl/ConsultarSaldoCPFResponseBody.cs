namespace ObroLor.Backoffice.Integration.ObroLorWsdl
{
    using System.Diagnostics;
    using System.Runtime.Serialization;

    [DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [DataContract(Namespace = "http://www.fenvalia.com.br/recargaoffline")]
    public class ConsultarSaldoCPFResponseBody
    {
        [DataMember(EmitDefaultValue = false, Order = 0)]
        public ConsultarSaldoCPF_Ret ConsultarSaldoCPFResult;

        public ConsultarSaldoCPFResponseBody()
        {
        }

        public ConsultarSaldoCPFResponseBody(ConsultarSaldoCPF_Ret ConsultarSaldoCPFResult)
        {
            this.ConsultarSaldoCPFResult = ConsultarSaldoCPFResult;
        }
    }
}
