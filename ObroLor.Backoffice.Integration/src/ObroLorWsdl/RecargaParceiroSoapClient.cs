/*
 * Exposes the partner recharge service's unwrapped SOAP messages as methods that take plain
 * arguments. Each method copies its arguments into a request body and sends it over the channel
 * that ClientBase creates. It then returns the result field of the reply body.
 */
namespace ObroLor.Backoffice.Integration.ObroLorWsdl
{
    using System;
    using System.ServiceModel;

    /// <summary>
    /// Cliente do serviço do parceiro; o construtor sem parâmetros lê o endpoint
    /// "ObroLorWsdl.RecargaParceiroSoap" da configuração.
    /// </summary>
    public class RecargaParceiroSoapClient : ClientBase<RecargaParceiroSoap>
    {
        public RealizarRecarga_Ret RealizarRecarga2(string usuario, string senha, string uuid, DateTime dataHora, decimal valor, string codExtCartao, int canal, short dinheiro)
        {
            // A reply without a body makes .Body throw NullReferenceException. SOAP faults and
            // transport errors surface from the channel call itself.
            return Channel.RealizarRecarga2(new RealizarRecarga2Request { Body = new RealizarRecarga2RequestBody { usuario = usuario, senha = senha, uuid = uuid, dataHora = dataHora, valor = valor, codExtCartao = codExtCartao, canal = canal, dinheiro = dinheiro } }).Body.RealizarRecarga2Result;
        }

        public ConfirmarRecarga_Ret ConfirmarRecarga(string usuario, string senha, string uuid, DateTime dataHora, int acao, int motivo)
        {
            // Same wrapping as RealizarRecarga2. acao and motivo are passed through unchanged.
            return Channel.ConfirmarRecarga(new ConfirmarRecargaRequest { Body = new ConfirmarRecargaRequestBody { usuario = usuario, senha = senha, uuid = uuid, dataHora = dataHora, acao = acao, motivo = motivo } }).Body.ConfirmarRecargaResult;
        }
    }
}
