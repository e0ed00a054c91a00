/*
 * ApiUrl ignores both of its arguments and always returns the unchanged private ApiString field.
 */
namespace Zentetec
{
    public class ApiHelper
    {
        #region Properties

        private string ApiString = "";

        #endregion

        #region Methods

        public string ApiUrl(string languageString, string message)
        {
            return ApiString;
        }
        #endregion
    }
}
