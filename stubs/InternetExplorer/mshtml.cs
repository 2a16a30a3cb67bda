// Stand-in for Internet Explorer's mshtml type library: the DOM of a page parsed by AngleSharp,
// seen through the mshtml members the agent calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AngleSharp.Dom;

namespace mshtml
{
  public interface IHTMLElementCollection : IEnumerable
  {
  }

  public interface IHTMLElement
  {
    String tagName { get; }
    String id { get; }
    String innerHTML { get; }
    String innerText { get; }
    String outerHTML { get; }
    object children { get; }
    object all { get; }
  }

  /// <summary>
  /// Implemented by SPAN elements alone, so a cast of any other element fails.
  /// </summary>
  public interface IHTMLSpanElement
  {
  }

  public class HTMLDocument
  {
    private readonly IDocument docPage;

    public HTMLDocument(IDocument docPage)
    {
      this.docPage = docPage;
    }

    public IHTMLElementCollection all
    {
      get { return HTMLElementCollection.Of(docPage.All); }
    }

    public IHTMLElement body
    {
      get { return HTMLElement.Of(docPage.Body); }
    }
  }

  internal class HTMLElementCollection : IHTMLElementCollection
  {
    private readonly List<IHTMLElement> alElements;

    private HTMLElementCollection(List<IHTMLElement> alElements)
    {
      this.alElements = alElements;
    }

    /// <summary>
    /// The elements are copied into a list when this is called, so the collection does not follow
    /// later changes to the page. mshtml's own collections are live.
    /// </summary>
    internal static HTMLElementCollection Of(IEnumerable<IElement> elements)
    {
      return new HTMLElementCollection(elements.Select(HTMLElement.Of).ToList());
    }

    public IEnumerator GetEnumerator()
    {
      return alElements.GetEnumerator();
    }
  }

  internal class HTMLElement : IHTMLElement
  {
    private readonly IElement element;

    protected HTMLElement(IElement element)
    {
      this.element = element;
    }

    internal static IHTMLElement Of(IElement element)
    {
      return element.TagName == "SPAN" ? new HTMLSpanElement(element) : new HTMLElement(element);
    }

    public String tagName { get { return element.TagName; } }
    public String id { get { return element.Id; } }
    public String innerHTML { get { return element.InnerHtml; } }
    /// <summary>
    /// TextContent gives the raw text of every descendant, while IE's innerText gives the text as
    /// rendered.
    /// </summary>
    public String innerText { get { return element.TextContent; } }
    public String outerHTML { get { return element.OuterHtml; } }
    public object children { get { return HTMLElementCollection.Of(element.Children); } }
    public object all { get { return HTMLElementCollection.Of(element.Descendants<IElement>()); } }
  }

  internal class HTMLSpanElement : HTMLElement, IHTMLSpanElement
  {
    internal HTMLSpanElement(IElement element) : base(element)
    {
    }
  }
}
