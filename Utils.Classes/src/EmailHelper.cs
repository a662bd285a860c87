/*
 * Sends one e-mail. The constructor builds the message (sender with display name, one recipient,
 * optional copy and attachment) and an SMTP client with credentials and the SSL flag, and
 * EnviarEmail sends it once. Because EnviarEmail disposes both objects, each instance serves a
 * single send.
 */
using System.Net;
using System.Net.Mail;

namespace Utils.Classes
{
    /// <summary>
    /// Monta um e-mail e o envia por SMTP com as configurações dadas.
    /// </summary>
    public class EmailHelper
    {
        private readonly MailMessage _mensagem;
        private readonly SmtpClient _smtp;

        /// <param name="emailCopia">Endereço em cópia; null para nenhum</param>
        /// <param name="caminhoAnexo">Arquivo anexado; null para nenhum</param>
        public EmailHelper(string emailRemetente, string nomeRemetente, string emailDestinatario, string emailCopia,
            string assunto, string corpo, bool html, MailPriority prioridade, string servidorSmtp, string usuario,
            string senha, int porta, bool ssl, string caminhoAnexo = null)
        {
            _mensagem = new MailMessage(new MailAddress(emailRemetente, nomeRemetente), new MailAddress(emailDestinatario))
            {
                Subject = assunto,
                Body = corpo,
                IsBodyHtml = html,
                Priority = prioridade
            };
            // A null copy address or attachment path is skipped, so both stay optional.
            if (emailCopia != null)
                _mensagem.CC.Add(emailCopia);
            if (caminhoAnexo != null)
                _mensagem.Attachments.Add(new Attachment(caminhoAnexo));

            _smtp = new SmtpClient(servidorSmtp, porta)
            {
                Credentials = new NetworkCredential(usuario, senha),
                EnableSsl = ssl
            };
        }

        public void EnviarEmail()
        {
            try
            {
                // The message and client are disposed whether Send succeeds or throws, so a failed
                // send cannot be retried on the same instance. The exception still reaches the
                // caller.
                _smtp.Send(_mensagem);
            }
            finally
            {
                _mensagem.Dispose();
                _smtp.Dispose();
            }
        }
    }
}
