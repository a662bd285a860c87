namespace ObroLor.Backoffice.Integration.ObroLorWsdl
{
    using System.ServiceModel;
    using System.Threading.Tasks;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [ServiceContractAttribute(Namespace = "http://www.fenvalia.com.br/recargaoffline", ConfigurationName = "ObroLorWsdl.RecargaParceiroSoap")]
    public interface RecargaParceiroSoap
    {
        [OperationContractAttribute(Action = "http://www.fenvalia.com.br/recargaoffline/ValidarRecarga", ReplyAction = "*")]
        ValidarRecargaResponse ValidarRecarga(ValidarRecargaRequest request);

        [OperationContractAttribute(Action = "http://www.fenvalia.com.br/recargaoffline/ValidarRecarga", ReplyAction = "*")]
        Task<ValidarRecargaResponse> ValidarRecargaAsync(ValidarRecargaRequest request);

        [OperationContractAttribute(Action = "http://www.fenvalia.com.br/recargaoffline/ValidarRecarga2", ReplyAction = "*")]
        ValidarRecarga2Response ValidarRecarga2(ValidarRecarga2Request request);

        [OperationContractAttribute(Action = "http://www.fenvalia.com.br/recargaoffline/ValidarRecarga2", ReplyAction = "*")]
        Task<ValidarRecarga2Response> ValidarRecarga2Async(ValidarRecarga2Request request);

        [OperationContractAttribute(Action = "http://www.fenvalia.com.br/recargaoffline/RealizarRecarga", ReplyAction = "*")]
        RealizarRecargaResponse RealizarRecarga(RealizarRecargaRequest request);

        [OperationContractAttribute(Action = "http://www.fenvalia.com.br/recargaoffline/RealizarRecarga", ReplyAction = "*")]
        Task<RealizarRecargaResponse> RealizarRecargaAsync(RealizarRecargaRequest request);

        [OperationContractAttribute(Action = "http://www.fenvalia.com.br/recargaoffline/RealizarRecarga2", ReplyAction = "*")]
        RealizarRecarga2Response RealizarRecarga2(RealizarRecarga2Request request);

        [OperationContractAttribute(Action = "http://www.fenvalia.com.br/recargaoffline/RealizarRecarga2", ReplyAction = "*")]
        Task<RealizarRecarga2Response> RealizarRecarga2Async(RealizarRecarga2Request request);

        [OperationContractAttribute(Action = "http://www.fenvalia.com.br/recargaoffline/ConfirmarRecarga", ReplyAction = "*")]
        ConfirmarRecargaResponse ConfirmarRecarga(ConfirmarRecargaRequest request);

        [OperationContractAttribute(Action = "http://www.fenvalia.com.br/recargaoffline/ConfirmarRecarga", ReplyAction = "*")]
        Task<ConfirmarRecargaResponse> ConfirmarRecargaAsync(ConfirmarRecargaRequest request);

        [OperationContractAttribute(Action = "http://www.fenvalia.com.br/recargaoffline/ConsultarSaldo", ReplyAction = "*")]
        ConsultarSaldoResponse ConsultarSaldo(ConsultarSaldoRequest request);

        [OperationContractAttribute(Action = "http://www.fenvalia.com.br/recargaoffline/ConsultarSaldo", ReplyAction = "*")]
        Task<ConsultarSaldoResponse> ConsultarSaldoAsync(ConsultarSaldoRequest request);

        [OperationContractAttribute(Action = "http://www.fenvalia.com.br/recargaoffline/ConsultarSaldoCPF", ReplyAction = "*")]
        ConsultarSaldoCPFResponse ConsultarSaldoCPF(ConsultarSaldoCPFRequest request);

        [OperationContractAttribute(Action = "http://www.fenvalia.com.br/recargaoffline/ConsultarSaldoCPF", ReplyAction = "*")]
        Task<ConsultarSaldoCPFResponse> ConsultarSaldoCPFAsync(ConsultarSaldoCPFRequest request);
    }
}
