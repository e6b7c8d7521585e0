/*
 * Holds a single static, publicly settable fast-cell cache, null until assigned.
 */
using TwinTechs.Controls;

namespace Onkruiden.Core.Common
{
    public static class FastCellHelper
    {
        public static IFastCellCache FastCellCache { get; set; }
    }
}
