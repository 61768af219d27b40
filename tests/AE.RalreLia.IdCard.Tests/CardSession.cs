using System;
using System.Linq;
using System.Xml.Linq;
using Xunit;

// The stand-in keeps one card's state per process, so tests that change it run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AE.RalreLia.IdCard.Tests
{
    /// <summary>
    /// A started toolkit and a connection to the reader that holds the stand-in's card.
    /// </summary>
    public abstract class CardSession : IDisposable
    {
        protected const string Pin = "1234";
        protected const string IdNumber = "784197012345678";
        protected const string CardNumber = "123456789";
        protected const string Mrz =
            "IDARE1234567891784197012345678\n7001150M3006300ARE<<<<<<<<<<<0\nHOLDER<<SAMPLE<CARD<<<<<<<<<<<";

        protected readonly Toolkit Toolkit = new Toolkit(true, string.Empty);
        protected readonly CardReader Reader;

        protected CardSession()
        {
            Reader = Toolkit.GetReaderWithRalreLia();
            Reader.Connect();
        }

        public void Dispose()
        {
            Toolkit.Cleanup();
        }

        protected static ToolkitException Fails(int code, Action call)
        {
            var ex = Assert.Throws<ToolkitException>(call);
            Assert.Equal(code, ex.Code);
            return ex;
        }

        protected static string BodyValue(string xml, string name)
        {
            return XDocument.Parse(xml).Descendants(name).Single().Value;
        }
    }
}
