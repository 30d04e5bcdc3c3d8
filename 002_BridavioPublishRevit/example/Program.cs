/*
 * Builds four BoundedElements, adds them to a HashSet and prints the input count, the set size and
 * each surviving entry's id with its box corners or a note that it has none.
 */
using Autodesk.Revit.DB;
using Bridavio.Publish.Revit;
using System;
using System.Collections.Generic;

// Two equal elements built from separate objects, one that differs and one without a box.
BoundingBoxXYZ Box(double x) => new BoundingBoxXYZ { Min = new XYZ(x, 0, 0), Max = new XYZ(x + 1, 1, 1) };
var elements = new[]
{
    new BoundedElement(new ElementId(1), Box(0)),
    new BoundedElement(new ElementId(1), Box(0)),
    new BoundedElement(new ElementId(1), Box(5)),
    new BoundedElement(new ElementId(2), null),
};
// The set relies on BoundedElement's Equals and GetHashCode, so the two separately built id-1,
// box-0 elements are meant to count once.
var set = new HashSet<BoundedElement>(elements);
Console.WriteLine($"{elements.Length} elements, {set.Count} in the set:");
foreach (var e in set)
{
    // The fourth element has a null box, so Bounds is checked before its corners are read.
    Console.WriteLine(e.Bounds == null
        ? $"  id {e.Id.IntegerValue}, no box"
        : $"  id {e.Id.IntegerValue}, box ({e.Bounds.Min.X}, {e.Bounds.Min.Y}, {e.Bounds.Min.Z}) - ({e.Bounds.Max.X}, {e.Bounds.Max.Y}, {e.Bounds.Max.Z})");
}
