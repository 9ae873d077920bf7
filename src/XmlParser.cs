/*
 * Reads Resources/Info/<localizationCode> as XML and returns the inner text of every element named
 * item, in document order. Setting XmlResolver to null stops the parser from fetching external
 * resources.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class XmlParser : MonoBehaviour
{
    public string xmlPath;

    public List<string> GetPopupDatas(string localizationCode = "TR")
    {
        List<string> returnList = new List<string>();
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;

        TextAsset _xml = Resources.Load<TextAsset>("Info/" + localizationCode);

        xmlDoc.LoadXml(_xml.text);

        XmlNodeList nodeList = xmlDoc.GetElementsByTagName("item");

        foreach (XmlNode node in nodeList)
        {
            string innerString = node.InnerText;
            returnList.Add(innerString);
        }

        return returnList;
    }
}
