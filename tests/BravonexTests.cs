using System;
using System.Xml.Linq;
using Bravonex;
using Bravonex.Class;
using UnityEngine;
using Xunit;

public class BravonexTests : Scene
{
    [Fact]
    public void ImageTableKeysObjectImagesByObjectName()
    {
        var table = new ImageTable();
        table.Parse(XElement.Parse("<images><object name='cain'><image key='smile' src='a'/></object><image key='bg' src='b'/></images>"));
        Assert.Equal("a", table.FindImage("cain:smile").Attribute("src").Value);
        Assert.Equal("b", table.FindImage("bg").Attribute("src").Value);
        Assert.Null(table.FindImage("smile"));
        Assert.Throws<Exception>(() => table.FindImage(null));
    }

    [Fact]
    public void ImageTableRefusesARepeatedKeyAndAnEmptyObjectName()
    {
        Assert.Throws<Exception>(() => new ImageTable().Parse(XElement.Parse("<i><image key='a'/><image key='a'/></i>")));
        Assert.Throws<Exception>(() => new ImageTable().Parse(XElement.Parse("<i><object name=''><image key='a'/></object></i>")));
        Assert.Throws<Exception>(() => new ImageTable().Parse(XElement.Parse("<i><image src='a'/></i>")));
    }

    [Fact]
    public void ExpressionTableHoldsOneElementPerKey()
    {
        var table = new ExpressionTable();
        table.Parse(XElement.Parse("<e><expression key='x'><plus/></expression></e>"));
        Assert.Equal("plus", table.FindExpression("x").Name.LocalName);
        Assert.Null(table.FindExpression("y"));
        Assert.Throws<Exception>(() => new ExpressionTable().Parse(XElement.Parse("<e><expression key='x'><a/></expression><expression key='x'><b/></expression></e>")));
    }

    [Fact]
    public void VariableSpriteTakesItsSizeFromTheTexture()
    {
        var texture = new Texture2D(64, 32);
        var sprite = new VariableSprite(texture, new Vector2(0.5f, 0.5f));
        Assert.Equal(64, sprite.Sprite.rect.width);
        Assert.Equal(32, sprite.Sprite.rect.height);
        Assert.Same(VariableSprite.Dummy, sprite.Sprite.texture);
        Assert.Same(texture, sprite.Texture);
    }
}
