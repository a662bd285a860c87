/*
 * Declares XmlSerializer mappings for parts of an NF-e electronic invoice: a product item with its
 * batch entries, the ICMS totals group, and transport data with carrier and volumes. A class's
 * XmlRoot name applies only when it is serialized on its own; when nested, the XmlElement on the
 * owning property names the element. String members left null are omitted, while numeric and date
 * members are always written. Decimals use a "." separator and as many decimals as the value's
 * scale, so 10.5m writes "10.5" and 10.50m writes "10.50".
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Utils.Classes.Nfe
{
    /// <summary>
    /// Maps one product item. Value-type members such as CFOP and nItemPed are always written by
    /// XmlSerializer, so an unset one is emitted as 0 rather than being left out; CEST and EXTIPI
    /// are text, which keeps leading zeros and leaves an unset one out.
    /// </summary>
    [Serializable]
    [XmlRoot("prod")]
    public class Produto
    {
        [XmlElement("cProd")]
        public string cProd { get; set; }

        [XmlElement("cEAN")]
        public string cEAN { get; set; }

        [XmlElement("xProd")]
        public string xProd { get; set; }

        [XmlElement("NCM")]
        public string NCM { get; set; }

        [XmlElement("NVE")]
        public string NVE { get; set; }

        [XmlElement("CEST")]
        public string CEST { get; set; }

        [XmlElement("cBenef")]
        public string cBenef { get; set; }
        [XmlElement("EXTIPI")]
        public string EXTIPI { get; set; }

        [XmlElement("CFOP")]
        public int CFOP { get; set; }

        [XmlElement("uCom")]
        public string uCom { get; set; }

        [XmlElement("qCom")]
        public decimal qCom { get; set; }

        [XmlElement("vUnCom")]
        public decimal vUnCom { get; set; }

        [XmlElement("vProd")]
        public decimal vProd { get; set; }

        [XmlElement("cEANTrib")]
        public string cEANTrib { get; set; }

        [XmlElement("uTrib")]
        public string uTrib { get; set; }

        [XmlElement("qTrib")]
        public decimal qTrib { get; set; }

        [XmlElement("vUnTrib")]
        public decimal vUnTrib { get; set; }

        [XmlElement("vFrete")]
        public decimal vFrete { get; set; }

        [XmlElement("vSeg")]
        public decimal vSeg { get; set; }

        [XmlElement("vDesc")]
        public decimal vDesc { get; set; }

        [XmlElement("vOutro")]
        public decimal vOutro { get; set; }

        [XmlElement("indTot")]
        public int indTot { get; set; }

        [XmlElement("xPed")]
        public string xPed { get; set; }

        [XmlElement("nItemPed")]
        public int nItemPed { get; set; }

        [XmlElement("nFCI")]
        public string nFCI { get; set; }

        /// <summary>
        /// Each entry becomes its own &lt;rastro&gt; element directly inside &lt;prod&gt;, with no
        /// wrapper element; a null or empty list writes nothing.
        /// </summary>
        [XmlElement("rastro")]
        public List<Rastro> Lotes { get; set; }

    }

    [Serializable]
    [XmlRoot("rastro")]
    public class Rastro
    {
        [XmlElement("nLote")]
        public string nLote { get; set; }

        [XmlElement("qLote")]
        public decimal qLote { get; set; }

        /// <summary>
        /// Written as a bare date (AAAA-MM-DD), as the invoice layout requires.
        /// </summary>
        [XmlElement("dFab", DataType = "date")]
        public DateTime dFab { get; set; }

        [XmlElement("dVal", DataType = "date")]
        public DateTime dVal { get; set; }

        /// <summary>
        /// Written as a plain number, so an unset one appears as 0.
        /// </summary>
        [XmlElement("cAgreg")]
        public int cAgreg { get; set; }

    }

    [Serializable]
    [XmlRoot("total")]
    public class Total
    {
        /// <summary>
        /// When left null, no &lt;ICMSTot&gt; is written and &lt;total&gt; stays empty.
        /// </summary>
        [XmlElement("ICMSTot")]
        public ICMSTot iCMSTot { get; set; }
    }

    [Serializable]
    [XmlRoot("ICMSTot")]
    public class ICMSTot
    {
        [XmlElement("vBC")]
        public decimal vBC { get; set; }

        [XmlElement("vICMS")]
        public decimal vICMS { get; set; }

        [XmlElement("vICMSDeson")]
        public decimal vICMSDeson { get; set; }

        [XmlElement("vFCP")]
        public decimal vFCP { get; set; }

        [XmlElement("vBCST")]
        public decimal vBCST { get; set; }

        [XmlElement("vST")]
        public decimal vST { get; set; }

        [XmlElement("vFCPST")]
        public decimal vFCPST { get; set; }

        [XmlElement("vFCPSTRet")]
        public decimal vFCPSTRet { get; set; }

        [XmlElement("vProd")]
        public decimal vProd { get; set; }

        [XmlElement("vFrete")]
        public decimal vFrete { get; set; }

        [XmlElement("vSeg")]
        public decimal vSeg { get; set; }

        [XmlElement("vDesc")]
        public decimal vDesc { get; set; }

        [XmlElement("vII")]
        public decimal vII { get; set; }

        [XmlElement("vIPI")]
        public decimal vIPI { get; set; }

        [XmlElement("vIPIDevol")]
        public decimal vIPIDevol { get; set; }

        [XmlElement("vPIS")]
        public decimal vPIS { get; set; }

        [XmlElement("vCOFINS")]
        public decimal vCOFINS { get; set; }

        [XmlElement("vOutro")]
        public decimal vOutro { get; set; }

        /// <summary>
        /// Stored exactly as given; nothing in these classes sums the other totals into it.
        /// </summary>
        [XmlElement("vNF")]
        public decimal vNF { get; set; }

    }

    [Serializable]
    [XmlRoot("transp")]
    public class Transp
    {
        /// <summary>
        /// Written as 0 when unset, since an int is never omitted.
        /// </summary>
        [XmlElement("modFrete")]
        public int modFrete { get; set; }
        [XmlElement("transporta")]
        public Transportadora transportadora { get; set; }
        /// <summary>
        /// Like Lotes, each volume is written as a separate &lt;vol&gt; element directly inside
        /// &lt;transp&gt;.
        /// </summary>
        [XmlElement("vol")]
        public List<Volume> volumes { get; set; }
    }

    [Serializable]
    [XmlRoot("transporta")]
    public class Transportadora
    {
        /// <summary>
        /// CNPJ and CPF are independent strings, and whichever is null is omitted, so setting only
        /// one of them writes only that one.
        /// </summary>
        [XmlElement("CNPJ")]
        public string CNPJ { get; set; }
        [XmlElement("CPF")]
        public string CPF { get; set; }
        [XmlElement("xNome")]
        public string xNome { get; set; }
        [XmlElement("IE")]
        public string IE { get; set; }
        [XmlElement("xEnder")]
        public string xEnder { get; set; }
        [XmlElement("xMun")]
        public string xMun { get; set; }
        [XmlElement("UF")]
        public string UF { get; set; }
    }

    [Serializable]
    [XmlRoot("vol")]
    public class Volume
    {
        /// <summary>
        /// qVol and the two weights are value types, so they are always written, as 0 when unset.
        /// </summary>
        [XmlElement("qVol")]
        public int qVol { get; set; }
        [XmlElement("esp")]
        public string esp { get; set; }
        [XmlElement("marca")]
        public string marca { get; set; }
        [XmlElement("nVol")]
        public string nVol { get; set; }
        [XmlElement("pesoL")]
        public decimal pesoL { get; set; }
        [XmlElement("pesoB")]
        public decimal pesoB { get; set; }
    }
}
