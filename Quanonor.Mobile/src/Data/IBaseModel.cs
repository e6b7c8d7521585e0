/*
 * Requires every implementing model to have a settable integer Id.
 */
namespace Quanonor.Mobile.Data
{
    public interface IBaseModel
    {
        int Id { get; set; }
    }
}
