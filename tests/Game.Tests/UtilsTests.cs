using System.Collections;
using InJoy.Utils;
using Xunit;

public class UtilsTests
{
    [Fact]
    public void FCJsonDecodesATableInDocumentOrder()
    {
        var table = EvroLio.Utils.FCJson.jsonDecode("{\"b\":{\"id\":\"fist\",\"n\":3,\"f\":1.5,\"ids\":[1,2]},\"a\":{\"id\":\"roll\",\"ok\":true,\"no\":null}}") as JsonHashtable;
        Assert.NotNull(table);
        var rows = table.ValueList;
        Assert.Equal("fist", ((Hashtable)rows[0])["id"]);
        Assert.Equal("roll", ((Hashtable)rows[1])["id"]);
        Assert.IsType<int>(((Hashtable)rows[0])["n"]);
        Assert.Equal(1.5, ((Hashtable)rows[0])["f"]);
        Assert.Equal(new ArrayList { 1, 2 }, ((Hashtable)rows[0])["ids"]);
        Assert.Equal(true, ((Hashtable)rows[1])["ok"]);
    }

    [Theory]
    [InlineData("{\"a\":")]
    [InlineData("{\"a\" 1}")]
    [InlineData("[1,2")]
    [InlineData("")]
    public void FCJsonGivesNullForBadInput(string json)
    {
        Assert.Null(FCJson.jsonDecode(json));
    }

    [Theory]
    [InlineData("player@example.com", true)]
    [InlineData("first.last@mail.example.org", true)]
    [InlineData("player@example", false)]
    [InlineData("player.example.com", false)]
    [InlineData("", false)]
    public void IsMailAcceptsOnlyAddresses(string text, bool expected)
    {
        Assert.Equal(expected, Utils.IsMail(text));
    }
}
