/*
 * Device row that is read and written through IDispositivoRepository, which can also find one by
 * Serial. Most settings are plain ints, such as the Rec* group, the screen and receipt options and
 * the three log fields. Address text sits beside the LAT and LNG decimals.
 */
namespace ObroLor.Backoffice.Business.Entities
{
    /// <summary>
    /// Dispositivo (RECPOS_DISPOSITIVO); UsuarioAutonomo_Nome vem da junção com RECPOS_USUARIO.
    /// </summary>
    public class Dispositivos
    {
        public decimal Dispositivo_Id { get; set; }
        public int TipoDisp { get; set; }
        public string Descricao { get; set; }
        public string Serial { get; set; }
        public int Situacao { get; set; }
        public int RecDin { get; set; }
        public int RecDinCel { get; set; }
        public int RecDeb { get; set; }
        public int RecDebCel { get; set; }
        public int RecCred { get; set; }
        public int RecCredCel { get; set; }
        public int RecPix { get; set; }
        public int TelaSempreLigada { get; set; }
        public int ImpReciboCliente { get; set; }
        /// <summary>
        /// This is nullable, so a device need not have an autonomous user.
        /// </summary>
        public decimal? UsuarioAutonomo_Id { get; set; }
        public string UsuarioAutonomo_Nome { get; set; }
        public int IdPais { get; set; }
        public string UF { get; set; }
        public int IdMunicipio { get; set; }
        public string Municipio { get; set; }
        public string Logradouro { get; set; }
        public string Numero { get; set; }
        public string Bairro { get; set; }
        public string Complemento { get; set; }
        public string CEP { get; set; }
        /// <summary>
        /// Coordinates are held as decimal rather than double, so stored values keep their exact
        /// digits.
        /// </summary>
        public decimal LAT { get; set; }
        public decimal LNG { get; set; }
        public int IdParceiro_Bil { get; set; }
        public int IdUsuario_Bil { get; set; }
        public decimal ValMinSangria { get; set; }
        public decimal ValMaxSangria { get; set; }
        /// <summary>
        /// It is stored as an int, although an IntegradorTEF enum with the same name exists; that
        /// enum's only member is 1.
        /// </summary>
        public int IntegradorTEF { get; set; }
        public int Tempo_Sessao { get; set; }
        public int TamanhoBobina { get; set; }
        public int PercentualAlertaBobina { get; set; }
        public string SenhaTrocaBobina { get; set; }
        public string SuporteCelular { get; set; }
        public string SuporteEmail { get; set; }
        public int LogErro { get; set; }
        public int LogInformacao { get; set; }
        public int LogDebug { get; set; }
    }
}
