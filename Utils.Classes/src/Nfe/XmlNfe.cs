/*
 * Declares environment codes, production 1 and homologation 2, and a one-value PL enum.
 */
namespace Utils.Classes.Nfe
{
    public enum TPAMB
    {
        PRODUCAO = 1,
        HOMOLOGACAO = 2
    }

    public enum PL
    {
        PL_009_V4
    }
}
