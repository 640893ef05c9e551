using DcfCommunication;
using DcfCommunication.Abstracts;
using LuminaireDataTools.Abstracts;
using System;

namespace LuminaireDataTools.Impl
{
    /// <inheritdoc />
    public sealed class PluginHelper : IPluginHelper, IDisposable
    {
        private readonly IDcfFramework _framework;
        private readonly bool _shouldDispose;
        /// <summary>
        /// Lazily created on first read without a lock; the default instance wraps the shared
        /// DcfFramework.DefaultInstance and does not own it.
        /// </summary>
        private static IPluginHelper _defaultInstance;

        /// <summary>
        /// The default instance of this library.
        /// </summary>
        public static IPluginHelper DefaultInstance => _defaultInstance ?? (_defaultInstance = new PluginHelper(DcfFramework.DefaultInstance));

        /// <summary>
        /// Initializes a new instance of the <see cref="PluginHelper"/> class.
        /// </summary>
        /// <remarks>
        /// Creates its own instance of <see cref="IDcfFramework"/>.
        /// </remarks>
        internal PluginHelper()
            : this(new DcfFramework())
        {
            // Runs after the chained constructor has set this to false, so only this constructor
            // makes the instance own and later dispose the framework.
            _shouldDispose = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PluginHelper"/> class.
        /// </summary>
        /// <remarks>
        /// Does not take ownership of <paramref name="framework"/>. The caller
        /// remains responsible for disposing it.
        /// </remarks>
        public PluginHelper(IDcfFramework framework)
        {
            _framework = framework;
            _shouldDispose = false;
        }

        /// <inheritdoc />
        public bool IsRalnerenRunning()
        {
            var ids = _framework.GetRalnerenClientIds();
            // A null list of client ids is read as "not running" rather than as an error.
            if (ids is null)
            {
                return false;
            }

            return ids.Length > 0;
        }

        /// <inheritdoc />
        public string GetCorrectManufacturerName(string name)
        {
            // Comparison is case-insensitive because the name is upper-cased first; null becomes
            // an empty string, and unmatched names come back upper-cased, e.g. "Foo Ltd" returns
            // "FOO LTD".
            name = name?.ToUpperInvariant() ?? string.Empty;
            // Maps known aliases and former names onto one canonical name, so that validation
            // lookups are made under a single spelling.
            switch (name)
            {
                case "SIEMENS":
                    return "SITECO";
                case "ZUMTOBELSTAFF":
                case "STAFF":
                case "ZUMTOBEL STAFF":
                case "ZUMTOBEL LIGHTING":
                    return "ZUMTOBEL";
                case "JAKOBSSON":
                case "THORN LIGHTING":
                case "THORN LIGHTING LIMITED":
                    return "THORN";
                case "LUXXTRA":
                    return "HOFFMEISTER";
                case "OSRAM GMBH":
                case "OSRAM LEUCHTEN GMBH":
                    return "OSRAM";
                case "PHILIPSAEG":
                case "PHILIPS AEG":
                case "AEG":
                case "PHILIPS LEUCHTEN":
                    return "PHILIPSLEUCHTEN";
                case "LENNEPER LEUCHTEN":
                    return "LENNEPER";
                case "LIGHTRONICS B.V.":
                    return "LIGHTRONICS";
                case "PILUXDANPEX":
                case "PILUX & DANPEX":
                case "PILUX& DANPEX S.A.":
                    return "P&D";
                case "FIBERSTAR":
                    return "FIBERSTARS";
                case "SPITTLER LICHTTECHNIK":
                    return "SPITTLER";
                case "SIMON LIGHTING":
                    return "SIMONLIGHTING";
                case "ELEKTROSKANDIA":
                case "ELEKTROSKANDIA SE":
                    return "ELEKTROSKANDIA_SE";
                default:
                    return name;
            }
        }

        private void DisposeFramework()
        {
            // A framework passed in from outside stays open here; only one created by this
            // instance is disposed.
            if (_shouldDispose)
            {
                _framework.Dispose();
            }
        }

        #region IDisposable Support

        /// <inheritdoc />
        public void Dispose()
        {
            DisposeFramework();
            // The finalizer has nothing left to do once Dispose has run, so it is skipped.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="PluginHelper" /> class.
        /// </summary>
        /// <remarks>
        /// Disposes <see cref="_framework"/> (inside <see cref="DisposeFramework"/>)
        /// if it is owned by this instance.
        /// </remarks>
        ~PluginHelper()
        {
            DisposeFramework();
        }

        #endregion
    }
}
