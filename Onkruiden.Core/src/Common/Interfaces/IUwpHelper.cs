/*
 * Platform service that reports the Windows device family string read by DeviceFamilyExtensions.
 */
namespace Onkruiden.Core.Common.Interfaces
{
    public interface IUwpHelper
    {
        string DeviceFamily { get; }
    }
}
