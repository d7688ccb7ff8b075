/*
 * Orientation control: force landscape, force portrait, or clear the setting.
 */
namespace SymeMex.Platform
{
    public interface IOrientationService
    {
        void Landscape();
        void Portrait();
        void Clear();
    }
}
