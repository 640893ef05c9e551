// Stand-in for Dial.DCF.LicenseValidator, which asks the maker's licence server whether a
// manufacturer's partnership licence offers luminaires or lamps. That server can't be reached
// from here, so this validator always refuses.
using Dial.Infrastructure.Logging;

namespace Dial.DCF.LicenseValidator
{
    public class DcfLicenseValidator
    {
        private readonly ILogger _logger;

        public DcfLicenseValidator(string productName, string dcfGuid, ILogger logger)
        {
            _logger = logger;
        }

        public bool LicenseContainsOfferLuminaireOrOfferLamp(string manufacturerOpkName)
        {
            _logger.Error("No licence server answers: the partnership licence of " + manufacturerOpkName + " is refused.");
            return false;
        }
    }
}
