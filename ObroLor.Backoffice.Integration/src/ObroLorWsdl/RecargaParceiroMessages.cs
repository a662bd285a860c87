/*
 * Defines the WCF message and data contracts for the partner recharge SOAP service. Each used
 * operation has request and response message contracts that are unwrapped, so their single body
 * member becomes the body element itself. That element is named after the operation and sits in
 * the service's XML namespace. The member's data contract then lists the fields in a fixed element
 * order. RecargaParceiroSoapClient builds the requests and reads the result field of the
 * responses.
 */
namespace ObroLor.Backoffice.Integration.ObroLorWsdl
{
    using System;
    using System.Runtime.Serialization;
    using System.ServiceModel;

    [MessageContract(IsWrapped = false)]
    public class RealizarRecarga2Request
    {
        [MessageBodyMember(Name = "RealizarRecarga2", Namespace = "http://www.fenvalia.com.br/recargaoffline", Order = 0)]
        public RealizarRecarga2RequestBody Body;
    }

    /// <summary>
    /// Order fixes the element sequence the serializer writes and expects, from usuario first to
    /// dinheiro last. Changing an Order value changes the XML sent to the service.
    /// </summary>
    [DataContract(Namespace = "http://www.fenvalia.com.br/recargaoffline")]
    public class RealizarRecarga2RequestBody
    {
        /// <summary>
        /// EmitDefaultValue = false leaves null strings out of the XML. The value-type fields below
        /// lack it, so they are always written, even when zero.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Order = 0)] public string usuario;
        [DataMember(EmitDefaultValue = false, Order = 1)] public string senha;
        [DataMember(EmitDefaultValue = false, Order = 2)] public string uuid;
        [DataMember(Order = 3)] public DateTime dataHora;
        [DataMember(Order = 4)] public decimal valor;
        [DataMember(EmitDefaultValue = false, Order = 5)] public string codExtCartao;
        [DataMember(Order = 6)] public int canal;
        [DataMember(Order = 7)] public short dinheiro;
    }

    [MessageContract(IsWrapped = false)]
    public class RealizarRecarga2Response
    {
        [MessageBodyMember(Name = "RealizarRecarga2Response", Namespace = "http://www.fenvalia.com.br/recargaoffline", Order = 0)]
        public RealizarRecarga2ResponseBody Body;
    }

    [DataContract(Namespace = "http://www.fenvalia.com.br/recargaoffline")]
    public class RealizarRecarga2ResponseBody
    {
        /// <summary>
        /// Left out of the XML when null. A reply without this element deserializes with the field
        /// null.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Order = 0)] public RealizarRecarga_Ret RealizarRecarga2Result;
    }

    [MessageContract(IsWrapped = false)]
    public class ConfirmarRecargaRequest
    {
        [MessageBodyMember(Name = "ConfirmarRecarga", Namespace = "http://www.fenvalia.com.br/recargaoffline", Order = 0)]
        public ConfirmarRecargaRequestBody Body;
    }

    [DataContract(Namespace = "http://www.fenvalia.com.br/recargaoffline")]
    public class ConfirmarRecargaRequestBody
    {
        [DataMember(EmitDefaultValue = false, Order = 0)] public string usuario;
        [DataMember(EmitDefaultValue = false, Order = 1)] public string senha;
        [DataMember(EmitDefaultValue = false, Order = 2)] public string uuid;
        [DataMember(Order = 3)] public DateTime dataHora;
        /// <summary>
        /// acao and motivo are plain ints with no EmitDefaultValue setting, so they are sent even
        /// when 0.
        /// </summary>
        [DataMember(Order = 4)] public int acao;
        [DataMember(Order = 5)] public int motivo;
    }

    [MessageContract(IsWrapped = false)]
    public class ConfirmarRecargaResponse
    {
        [MessageBodyMember(Name = "ConfirmarRecargaResponse", Namespace = "http://www.fenvalia.com.br/recargaoffline", Order = 0)]
        public ConfirmarRecargaResponseBody Body;
    }

    [DataContract(Namespace = "http://www.fenvalia.com.br/recargaoffline")]
    public class ConfirmarRecargaResponseBody
    {
        [DataMember(EmitDefaultValue = false, Order = 0)] public ConfirmarRecarga_Ret ConfirmarRecargaResult;
    }

    [MessageContract(IsWrapped = false)]
    public class ConsultarSaldoCPFResponse
    {
        [MessageBodyMember(Name = "ConsultarSaldoCPFResponse", Namespace = "http://www.fenvalia.com.br/recargaoffline", Order = 0)]
        public ConsultarSaldoCPFResponseBody Body;
    }

    /// <summary>
    /// Declares no data members, so none of the reply's content is read into it.
    /// </summary>
    [DataContract(Namespace = "http://www.amtu.com.br/recargaoffline")]
    public class ConsultarSaldoCPF_Ret
    {
    }

    // Operações do contrato que o programa não chama: só as mensagens que a interface nomeia.
    [MessageContract] public class ValidarRecargaRequest { }
    /// <summary>
    /// These contracts declare no headers or body members, so any message built from them has an
    /// empty body.
    /// </summary>
    [MessageContract] public class ValidarRecargaResponse { }
    [MessageContract] public class ValidarRecarga2Request { }
    [MessageContract] public class ValidarRecarga2Response { }
    [MessageContract] public class RealizarRecargaRequest { }
    [MessageContract] public class RealizarRecargaResponse { }
    [MessageContract] public class ConsultarSaldoRequest { }
    [MessageContract] public class ConsultarSaldoResponse { }
    [MessageContract] public class ConsultarSaldoCPFRequest { }
}
