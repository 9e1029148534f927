/*
 * Database entity for one cavity's state: its status, an open counter, and an optional product,
 * each tied to its row by ForeignKey.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Locker.Tools.Data.Models;

public class CavityState : DBModel
{
    public long CavityId { get; set; }

    [ForeignKey("CavityId")]
    public Cavity? Cavity { get; set; }

    /// <summary>
    /// Nullable, so a cavity state can exist with no product assigned.
    /// </summary>
    public long? ProductID { get; set; }

    [ForeignKey("ProductID")]
    public Product? Product { get; set; }

    public CavityStatus Status { get; set; }
    public int OpenCount { get; set; }
}
