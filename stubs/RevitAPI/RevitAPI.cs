// A stand-in for the Revit API (Autodesk.Revit.DB), which loads only inside Revit: just the members
// that BoundedElement uses.
namespace Autodesk.Revit.DB
{
    public class ElementId
    {
        public ElementId(int id)
        {
            this.IntegerValue = id;
        }

        public int IntegerValue { get; }
    }

    public class XYZ
    {
        public XYZ(double x, double y, double z)
        {
            this.X = x;
            this.Y = y;
            this.Z = z;
        }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }
    }

    public class BoundingBoxXYZ
    {
        public XYZ Min { get; set; }
        public XYZ Max { get; set; }
    }
}
