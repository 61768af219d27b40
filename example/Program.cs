/*
 * Starts the toolkit, reports its version, connects to the reader that holds the card, reads the
 * card's public data and prints four of its fields, then disconnects and cleans up and returns 0.
 * Any ToolkitException on the way prints its code and message and makes the program return 1.
 */
using System;

using AE.RalreLia.IdCard.DataModels;

namespace AE.RalreLia.IdCard.Example
{
    /// <summary>
    /// Reads the public data of the card in the reader and prints the holder's main fields.
    /// </summary>
    public class Program
    {
        public static int Main()
        {
            try
            {
                Toolkit toolkit = new Toolkit(true, string.Empty);
                Console.WriteLine("Toolkit version: " + toolkit.GetToolkitVersion());

                CardReader reader = toolkit.GetReaderWithRalreLia();
                reader.Connect();

                // A new GUID gives every read its own request ID. The rule tests show that an
                // empty request ID fails with code 1001.
                CardPublicData publicData = reader.ReadPublicData(
                    Guid.NewGuid().ToString(), true, true, false, false, true);
                Console.WriteLine("Name: " + publicData.NonModifiablePublicData.FullNameEnglish);
                Console.WriteLine("ID number: " + publicData.IdNumber);
                Console.WriteLine("Card number: " + publicData.CardNumber);
                Console.WriteLine("Home emirate: " + publicData.HomeAddress.EmirateEnglish);

                reader.Disconnect();
                toolkit.Cleanup();
                return 0;
            }
            catch (ToolkitException ex)
            {
                Console.WriteLine("Error " + ex.Code + ": " + ex.Message);
                return 1;
            }
        }
    }
}
