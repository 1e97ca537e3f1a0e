/*
 * IsNone is true only for the None family short name.
 */
namespace Diag.Family
{
    public static class Extensions
    {
        public static bool IsNone(this FamilyName.FamilyShortName familyShortName)
        {
            return familyShortName == FamilyName.FamilyShortName.None;
        }
    }
}
