/*
 * Accepts every input, so image file names are never rejected.
 */
namespace EvnoTec.ZaldeLix.Customization
{
    class ImageFileNameValidator : IValidator
    {
        bool IValidator.isValid(System.EventArgs e)
        {
            return true;
        }
    }
}
