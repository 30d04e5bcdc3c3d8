/*
 * Pairs a Revit element ID with an optional bounding box and gives the pair value equality: two
 * instances match when their integer IDs agree and their boxes are both null or have identical Min
 * and Max coordinates. GetHashCode combines the same fields, so equal values hash alike in sets or
 * dictionaries.
 */
using Autodesk.Revit.DB;
using System;

namespace Bridavio.Publish.Revit
{
    /// <summary>
    /// An element with its bounding box, identified by its Revit API element ID.
    /// </summary>
    public struct BoundedElement : IEquatable<BoundedElement>
    {
        public ElementId Id { get; set; }
        public BoundingBoxXYZ Bounds { get; set; }

        public BoundedElement(
            ElementId _id,
            BoundingBoxXYZ _bounds
            )
        {
            this.Id = _id;
            this.Bounds = _bounds;
        }

        public override bool Equals(object other)
        {
            if (other is BoundedElement element)
            {
                return this.Equals(element);
            }

            return false;
        }

        public bool Equals(BoundedElement other)
        {
            // Only the integer value of each ID is compared, not the ElementId objects, so
            // separately obtained IDs for the same element still match.
            if (other.Id.IntegerValue != this.Id.IntegerValue)
            {
                return false;
            }

            // If exactly one box is null the values differ; if both are null, equality rests on
            // the ID alone.
            if ((other.Bounds == null && this.Bounds != null)
                || (this.Bounds == null && other.Bounds != null))
            {
                return false;
            }
            else if (other.Bounds == null && this.Bounds == null)
            {
                return true;
            }

            // Coordinates are compared exactly with no tolerance, so a tiny floating-point
            // difference makes the values unequal; the box's Transform is not compared.
            return (other.Bounds.Min.X == this.Bounds.Min.X
                && other.Bounds.Min.Y == this.Bounds.Min.Y
                && other.Bounds.Min.Z == this.Bounds.Min.Z
                && other.Bounds.Max.X == this.Bounds.Max.X
                && other.Bounds.Max.Y == this.Bounds.Max.Y
                && other.Bounds.Max.Z == this.Bounds.Max.Z);
        }

        public override int GetHashCode()
        {
            // Starts from 7, then for each field multiplies by 397 and XORs in that field's hash.
            // Overflow wraps in the default unchecked context. A null box skips the coordinate
            // terms, which matches Equals treating two null boxes as equal.
            int result = 7;
            result = (result * 397) ^ this.Id.IntegerValue;
            if (this.Bounds != null)
            {
                result = (result * 397) ^ this.Bounds.Min.X.GetHashCode();
                result = (result * 397) ^ this.Bounds.Min.Y.GetHashCode();
                result = (result * 397) ^ this.Bounds.Min.Z.GetHashCode();
                result = (result * 397) ^ this.Bounds.Max.X.GetHashCode();
                result = (result * 397) ^ this.Bounds.Max.Y.GetHashCode();
                result = (result * 397) ^ this.Bounds.Max.Z.GetHashCode();
            }
            return result;
        }
    }
}
