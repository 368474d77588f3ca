/*
 * Pairs a pre-image and a post-image OSImageItem as public fields.
 */
namespace BriveTor.ASM.BusinessLogic.Objects
{
    public class ValidImageCombination
    {
        public OSImageItem PostImage;
        public OSImageItem PreImage;
    }
}
