/*
 * Sends card top-up requests to a partner SOAP service and turns its numeric return codes into
 * exceptions. RealizarRecarga, ConfirmarRecarga and CancelarRecarga each build one hash from the
 * configured user, the password and the current time. Each then makes one service call per card,
 * naming the request by the transaction id joined to the card number with dots and hyphens
 * removed. Every reply goes through TratarRetorno, which returns only on code 0 and otherwise
 * throws RecargaParceiroException, ending the loop.
 */
using System;
using System.Configuration;
using System.ServiceModel;
using ObroLor.Backoffice.Core.Extension;
using ObroLor.Backoffice.Integration.ObroLorWsdl;
using ObroLor.Backoffice.Integration.RecargaParceiro.Contracts;
using ObroLor.Backoffice.Integration.RecargaParceiro.Exceptions;
using ObroLor.Backoffice.Integration.RecargaParceiro.Models;

namespace ObroLor.Backoffice.Integration.RecargaParceiro
{
    public class RecargaParceiroAPI : IRecargaParceiroAPI
    {
        /// <summary>
        /// One SOAP client per instance, shared by all three operations and reused across calls.
        /// </summary>
        private readonly RecargaParceiroSoapClient Service = new RecargaParceiroSoapClient();

        /// <summary>
        /// Both credentials are read from app settings on each access rather than cached, so one
        /// operation reads them several times.
        /// </summary>
        private string _Usuario
        {
            get
            {
                return ConfigurationManager.AppSettings["RecargaParceiroUsuario"].ToString();
            }
        }

        private string _Senha
        {
            get
            {
                return ConfigurationManager.AppSettings["RecargaParceiroSenha"].ToString();
            }
        }

        public void RealizarRecarga(RecargaRequest recarga)
        {
            // One timestamp serves both the hash and every card's request, so the time inside the
            // hash matches the time sent with each call.
            DateTime dataHora = DateTime.Now;
            // The hash input is user, then password, then the time as 14 digits from year down to
            // second, with no separators.
            var md5 = (_Usuario + _Senha + dataHora.ToString("yyyyMMddHHmmss")).ToMD5();

            // Cards are sent one at a time; if one fails, the exception stops the loop, so earlier
            // cards have already been sent and later ones are not.
            foreach (var cartao in recarga.Cartoes)
            {
                // The third argument names the request per card: transaction 123 with card
                // "12.345-6" gives "123-123456". The fixed 6 and the flag converted to 1 for true
                // or 0 for false are passed as they are.
                var resultado = Service.RealizarRecarga2(_Usuario, md5, $"{recarga.TransacaoId}-{cartao.NumeroCT.Replace(".","").Replace("-","")}", dataHora, cartao.Valor, cartao.NumeroCT, 6, Convert.ToInt16(recarga.Dinheiro));

                // Throws on any nonzero code, so the method returns only if every card got 0.
                TratarRetorno(resultado.codigo_Ret);
            }
        }

        public void ConfirmarRecarga(RecargaRequest recarga)
        {
            DateTime dataHora = DateTime.Now;
            var md5 = (_Usuario + _Senha + dataHora.ToString("yyyyMMddHHmmss")).ToMD5();

            foreach (var cartao in recarga.Cartoes)
            {
                // Builds the same request name as RealizarRecarga for the same transaction and
                // card, so both calls refer to the same request; the fifth argument here is 1.
                var resultado = Service.ConfirmarRecarga(_Usuario, md5, $"{recarga.TransacaoId}-{cartao.NumeroCT.Replace(".", "").Replace("-", "")}", dataHora, 1, 0);

                TratarRetorno(resultado.codigo_Ret);
            }
        }

        public void CancelarRecarga(RecargaRequest recarga)
        {
            DateTime dataHora = DateTime.Now;
            var md5 = (_Usuario + _Senha + dataHora.ToString("yyyyMMddHHmmss")).ToMD5();

            foreach (var cartao in recarga.Cartoes)
            {
                // Cancellation uses the same service call as confirmation and differs only in
                // passing 0 instead of 1 as the fifth argument.
                var resultado = Service.ConfirmarRecarga(_Usuario, md5, $"{recarga.TransacaoId}-{cartao.NumeroCT.Replace(".", "").Replace("-", "")}", dataHora, 0, 0);

                TratarRetorno(resultado.codigo_Ret);
            }
        }

        /// <summary>
        /// Maps the service's return code to an exception that carries that code and a fixed
        /// message; 0 is the only value that does not throw.
        /// </summary>
        private void TratarRetorno(int codigoRetorno)
        {
            switch (codigoRetorno)
            {
                case 1:
                    throw new RecargaParceiroException(1, "Usuário não Informado");
                case 2:
                    throw new RecargaParceiroException(2, "Usuário inválido");
                case 3:
                    throw new RecargaParceiroException(3, "Senha do Parceiro não informada");
                case 4:
                    throw new RecargaParceiroException(4, "Senha do Parceiro inválida");
                case 5:
                    throw new RecargaParceiroException(5, "Data hora não informada");
                case 6:
                    throw new RecargaParceiroException(6, "Parceiro inativo");
                case 7:
                    throw new RecargaParceiroException(7, "UUid não informada");
                case 8:
                    throw new RecargaParceiroException(8, "UUid já existente para esse parceiro");
                case 9:
                    throw new RecargaParceiroException(9, "Código do Cartão não informado");
                case 10:
                    throw new RecargaParceiroException(10, "Código do Cartão não corresponde a um cartão existente");
                case 11:
                    throw new RecargaParceiroException(11, "Cartão não contemplado neste programa de recarga");
                case 12:
                    throw new RecargaParceiroException(12, "Cartão em Lista Negra");
                case 13:
                    throw new RecargaParceiroException(13, "Cartão Inativo");
                case 14:
                    throw new RecargaParceiroException(14, "Cartão em confecção");
                case 15:
                    throw new RecargaParceiroException(15, "UUid inexistente");
                case 16:
                    throw new RecargaParceiroException(16, "UUid com situação inválida para esse método");
                case 17:
                    throw new RecargaParceiroException(17, "Valor da recarga menor que o mínimo permitido");
                case 18:
                    throw new RecargaParceiroException(18, "Valor da recarga maior que o máximo permitido");
                case 19:
                    throw new RecargaParceiroException(19, "Canal não informado");
                case 20:
                    throw new RecargaParceiroException(20, "Canal inválido");
                case 21:
                    throw new RecargaParceiroException(21, "Ação não informada");
                case 22:
                    throw new RecargaParceiroException(22, "Ação Inválida");
                case 23:
                    throw new RecargaParceiroException(23, "Valor da recarga excedeu o limite");
                case 24:
                    throw new RecargaParceiroException(24, "Qtde de recargas excedeu o limite do período");
                case 25:
                    throw new RecargaParceiroException(25, "Valor da recarga excedeu o limite do período");
                case 26:
                    throw new RecargaParceiroException(26, "Erro na verificação dos limites do cartão");
                case 27:
                    throw new RecargaParceiroException(27, "Valor da recarga inválido");
                // Returning normally lets the caller's loop go on to the next card.
                case 0:
                    return;
                // Codes outside 0 to 27, such as -1 or 28, all surface as code 99, so the
                // exception does not keep the value the service sent.
                default:
                    throw new RecargaParceiroException(99, "Retorno não catalogado");
            }
        }
    }
}
