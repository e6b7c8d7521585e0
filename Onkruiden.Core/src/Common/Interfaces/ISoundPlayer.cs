/*
 * Platform service that plays a sound chosen by whether an answer was right.
 */
namespace Onkruiden.Core.Common.Interfaces
{
    public interface ISoundPlayer
    {
        void PlaySound(bool answeredRight);
      
    }
}
