/*
 * Turns a material's JSON record into an InfoData for the info panel: the display name, four facts
 * and a list of links. GetInfo fills in the name and facts, then lets AddEmail add a contact mail
 * link before the website and PDF links, so any email link comes first.
 */
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Data.Info;
using Quamelor.BaseDALMERA.Data.Materials;
using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.JSON;
using UnityEngine;

namespace Quamelor.WebAssetDALMERA.WebMaterials
{
    public class MaterialInfo
    {
        protected static void AddEmail(JSONNode materialJSON, ref InfoData editedInfo)
        {
            if (JSONNode.IsNullOrEmpty(materialJSON))
            {
                DBug.LogW("Invalid JSON");
                return;
            }

            // Without a manufacturer email there is no one to address, so no link is added and no
            // warning is logged.
            if (JSONNode.IsNullOrEmpty(materialJSON["manufacturer"]) || JSONNode.IsNullOrEmpty(materialJSON["manufacturer"]["email"]))
                return;

            string MailTo = materialJSON["manufacturer"]["email"];
            // For name Oak, product line Line A and id 42, the subject becomes "mtextur – Anfrage
            // für: Oak | Line A | mtextur ID = 42". Without a product line, the middle part is
            // left out.
            string Subject = "mtextur – Anfrage für: " + materialJSON["name"] + " | ";

            if (!JSONNode.IsNullOrEmpty(materialJSON["product_line"]))
                Subject = Subject + materialJSON["product_line"]["name"] + " | ";

            Subject = Subject + "mtextur ID = " + materialJSON["id"];
            string EmailText = materialJSON["manufacturer"]["email_text"];

            // No link is made when the manufacturer has no email text or when that text contains
            // this exact notice.
            if (string.IsNullOrEmpty(EmailText) || EmailText.Contains("ACHTUNG: Die unter mtextur xyz gelisteten Materialien sind CAD-Texturen die wir zusätzlich anbieten ohne einen konkreten Hersteller."))
                return;

            editedInfo.Links.Add(LinkData.CreateInstance("Email", MailLink.CreateInstance(Subject, EmailText, MailTo).ToString(), "Kontakt"));
        }

        public static InfoData GetInfo(JSONNode materialJSON)
        {
            InfoData info = ScriptableObject.CreateInstance<InfoData>();
            info.DisplayName = materialJSON["name"];

            info.Facts.Add(new FactData("Hersteller", materialJSON["manufacturer"]["name"], true));
            info.Facts.Add(new FactData("mtextur-ID", materialJSON["id"], true));
            info.Facts.Add(new FactData("Typ", materialJSON["type"]["name"], true));
            info.Facts.Add(new FactData("Farbe", materialJSON["color"]["name"], true));

            AddEmail(materialJSON, ref info);
            info.Links.Add(LinkData.CreateInstance("Webseite", materialJSON["manufacturer"]["url"], "Kontakt"));
            info.Links.Add(LinkData.CreateInstance("PDF", materialJSON["pdf"]["url"], "Kontakt"));
            return info;
        }
    }
}
