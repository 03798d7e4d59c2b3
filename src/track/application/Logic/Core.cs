using track.application.Interfaces;

namespace track.application.Logic
{
    /// <summary>
    /// The portal's core calculations on a logic context. Its members live in the Core.*.cs files,
    /// one per area.
    /// </summary>
    public partial class Core
    {
        private readonly ILogicContext _logic;

        public Core(ILogicContext logic)
        {
            _logic = logic;
        }
    }
}
