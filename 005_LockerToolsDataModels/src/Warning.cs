/*
 * Named entity holding a list of locks, which starts empty rather than null.
 */
using System.Collections.Generic;

namespace Locker.Tools.Data.Models;

public class Warning : DBModel
{
    public string? Name { get; set; } = null;
    public List<Lock> Locks { get; set; } = new List<Lock>();
}
