/*
 * Contract for fetching one page of transactions within a start and end date.
 */
using ObroLor.Backoffice.Integration.BigPag.Models;
using System;

namespace ObroLor.Backoffice.Integration.BigPag.Contracts
{
    public interface IBigPagAPI
    {
        Transaction GetTransactions(DateTime startDate, DateTime endDate, int pageIndex, int pageSize);
    }
}
