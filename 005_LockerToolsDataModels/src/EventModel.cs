/*
 * Flat record of a product's retrieve and deposit events: user, card, cavity and date for each
 * side. Unlike the DBModel entities, it holds plain strings rather than foreign keys.
 */
using System;

namespace Locker.Tools.Data.Models;

public class EventModel
{
    public string? Product { get; set; }
    public string? RetrieveUser { get; set; }
    public string? RetrieveCard { get; set; }
    public DateTime? RetrieveDate { get; set; }
    public string? DepositUser { get; set; }
    public string? DepositCard { get; set; }
    public DateTime? DepositDate { get; set; }
    public string? RetrieveCavity { get; set; }
    public string? DepositCavity { get; set; }
}
