using JALBEREX.BPOffline.ParaComponents.Client;
using JALBEREX.BPOffline.ParaComponents.Client.ParaStructure;
using Xunit;

namespace AlneDor.Tests.Parts
{
    public class ParaComponentsTests
    {
        [Fact]
        public void BuildsTransferTreeFromParaXml()
        {
            var data = new ParaComponentBuilder().BuilderParaTransferData(
                "<section><para>first <reference-link target=\"r1\">[1]</reference-link> second</para></section>");

            Assert.NotNull(data);
            Assert.Equal(ComponentType.Para, data.ParaDetails[0].DetailType);
            Assert.Equal("first ", data.ParaDetails[0].Content.Text);
            Assert.True(data.ParaDetails[0].NewLine);
            Assert.Contains(data.ParaDetails, d => d.ReferenceLink != null && d.ReferenceLink.Target == "r1");
            Assert.False(data.ParaDetails[data.ParaDetails.Count - 1].NewLine);
        }

        [Fact]
        public void XmlDeclarationBeforeRootIsLoaded()
        {
            var data = new ParaComponentBuilder().BuilderParaTransferData(
                "<?xml version=\"1.0\" encoding=\"utf-8\"?><section><para>first</para></section>");

            Assert.NotNull(data);
            Assert.Equal("first", data.ParaDetails[0].Content.Text);
        }

        [Fact]
        public void BadOrEmptyXmlGivesNull()
        {
            var builder = new ParaComponentBuilder();
            Assert.Null(builder.BuilderParaTransferData("<section><para>open"));
            Assert.Null(builder.BuilderParaTransferData(""));
            Assert.Null(builder.BuilderParaTransferData("<section></section>"));
        }
    }
}
