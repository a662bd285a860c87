/*
 * Mirrors the JSON reply of the transaction query: a success flag, a failure reason, and a payload
 * holding the page of items and its paging figures. Property names are lowercase and bind through
 * the case-insensitive deserialization in the caller. Most value-type members are nullable, so
 * fields missing from the JSON stay null instead of becoming zero.
 */
using System;

namespace ObroLor.Backoffice.Integration.BigPag.Models
{
    public class Transaction
    {
        public Payload payload { get; set; }
        public bool isSuccess { get; set; }
        /// <summary>
        /// Typed as object, so System.Text.Json leaves whatever arrives here as an untyped
        /// JsonElement that callers must inspect themselves.
        /// </summary>
        public object failureReason { get; set; }

        public class Payload
        {
            /// <summary>
            /// Null when the reply omits items; callers should check before iterating.
            /// </summary>
            public Item[] items { get; set; }
            /// <summary>
            /// index and size echo the requested page; the total fields are kept exactly as the
            /// JSON names them.
            /// </summary>
            public Pagesettings pageSettings { get; set; }
        }

        public class Pagesettings
        {
            public int? index { get; set; }
            public int? size { get; set; }
            public int? total { get; set; }
            public int? total1 { get; set; }
            public int? total2 { get; set; }
            public int? total3 { get; set; }
            public int? total4 { get; set; }
            public int? total5 { get; set; }
            public int? total6 { get; set; }
            public int? total7 { get; set; }
            public int? total8 { get; set; }
            public int? total9 { get; set; }
            public int? total10 { get; set; }
            public int? total11 { get; set; }
            public int? total12 { get; set; }
        }

        public class Item
        {
            public string id { get; set; }
            public string status { get; set; }
            public string paymentMethod { get; set; }
            public string paymentProvider { get; set; }
            public string issuer { get; set; }
            /// <summary>
            /// Decimal keeps monetary values exact, with no binary rounding.
            /// </summary>
            public decimal? amount { get; set; }
            public decimal? net { get; set; }
            public int? installments { get; set; }
            /// <summary>
            /// System.Text.Json reads DateTime only from ISO 8601 text; any other format makes
            /// deserialization throw.
            /// </summary>
            public DateTime? creationDate { get; set; }
            public DateTime? lastUpdate { get; set; }
            public string nsu { get; set; }
            public string tid { get; set; }
            public string authorizationCode { get; set; }
            public string softDescriptor { get; set; }
            public string antiFraudRecommendation { get; set; }
            public string antiFraudDecision { get; set; }
            public int? antiFraudScore { get; set; }
            public string referenceId { get; set; }
            public string notes { get; set; }
            public string paymentProviderMessage { get; set; }
            public string cardMask { get; set; }
            public DateTime? cardExpiresDate { get; set; }
            public int? companyId { get; set; }
            public string companyName { get; set; }
            /// <summary>
            /// A numeric code passed through unchanged, with no mapping to names here.
            /// </summary>
            public int? transactionType { get; set; }
            public int? billetTransactionId { get; set; }
            public string deviceSerialNumber { get; set; }
            public string personName { get; set; }
        }
    }
}
