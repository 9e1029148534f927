/*
 * Database entity linking a user to a product, with optional retrieve and deposit cavities, dates
 * and deposit user; each ID property backs a navigation through its ForeignKey attribute.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Locker.Tools.Data.Models;

public class UserProduct : DBModel
{
    public long UserID { get; set; }
    public long ProductID { get; set; }
    public long? RetrieveCavityID { get; set; }
    public long? DepositCavityID { get; set; }

    public ProductFamily ProductFamily { get; set; }

    /// <summary>
    /// A separate column from UserID, so the deposit side resolves to its own User through
    /// DepositUser.
    /// </summary>
    public long? DepositUserID { get; set; }

    public DateTime? RetrieveDate { get; set; }
    public DateTime? DepositDate { get; set; }

    /// <summary>
    /// Nullable key makes this relation optional.
    /// </summary>
    [ForeignKey("RetrieveCavityID")]
    public Cavity? RetrieveCavity { get; set; }

    [ForeignKey("DepositCavityID")]
    public Cavity? DepositCavity { get; set; }

    [ForeignKey("ProductID")]
    public Product? Product { get; set; }

    [ForeignKey("UserID")]
    public User? User { get; set; }

    [ForeignKey("DepositUserID")]
    public User? DepositUser { get; set; }
}
