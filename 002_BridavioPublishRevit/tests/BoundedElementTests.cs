/*
 * Tests BoundedElement value equality: the same id and box corners from separate objects form one
 * HashSet entry, any differing id or corner coordinate makes elements unequal, a missing box
 * equals only another missing box, and Equals(object) rejects null and other types.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using Xunit;

namespace Bridavio.Publish.Revit.Tests
{
    public class BoundedElementTests
    {
        /// <summary>
        /// The default box (0, 0, 0)-(1, 2, 3) has a distinct value in each coordinate, so a test
        /// row can change exactly one.
        /// </summary>
        private static BoundedElement Make(int id, double minX = 0, double minY = 0, double minZ = 0,
            double maxX = 1, double maxY = 2, double maxZ = 3)
        {
            var box = new BoundingBoxXYZ { Min = new XYZ(minX, minY, minZ), Max = new XYZ(maxX, maxY, maxZ) };
            return new BoundedElement(new ElementId(id), box);
        }

        [Fact]
        public void EqualElementsFromSeparateObjectsAreOneSetEntry()
        {
            var set = new HashSet<BoundedElement> { Make(1), Make(1) };
            Assert.Single(set);
        }

        [Theory]
        [InlineData(2, 0, 0, 0, 1, 2, 3)]
        [InlineData(1, 9, 0, 0, 1, 2, 3)]
        [InlineData(1, 0, 9, 0, 1, 2, 3)]
        [InlineData(1, 0, 0, 9, 1, 2, 3)]
        [InlineData(1, 0, 0, 0, 9, 2, 3)]
        [InlineData(1, 0, 0, 0, 1, 9, 3)]
        [InlineData(1, 0, 0, 0, 1, 2, 9)]
        public void DifferentIdOrAnyCornerIsUnequal(int id, double minX, double minY, double minZ,
            double maxX, double maxY, double maxZ)
        {
            // Each row changes one field from Make(1)'s defaults, either the id to 2 or a single
            // coordinate to 9.
            Assert.False(Make(1).Equals(Make(id, minX, minY, minZ, maxX, maxY, maxZ)));
        }

        [Fact]
        public void MissingBoxEqualsOnlyMissingBox()
        {
            var none = new BoundedElement(new ElementId(1), null);
            Assert.False(none.Equals(Make(1)));
            Assert.False(Make(1).Equals(none));
            Assert.True(none.Equals(new BoundedElement(new ElementId(1), null)));
            // Equal elements without a box must also hash equally, or hash sets would keep both.
            Assert.Equal(none.GetHashCode(), new BoundedElement(new ElementId(1), null).GetHashCode());
        }

        [Fact]
        public void EqualsObjectIsFalseForNullOrAnotherType()
        {
            Assert.False(Make(1).Equals(null));
            // The string "1" matches the id's text but is another type, so it is unequal.
            Assert.False(Make(1).Equals("1"));
        }
    }
}
