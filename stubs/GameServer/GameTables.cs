// Part of the stand-in game server: what it reads from the game's data tables (Assets/Data/Raw).
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace StandIn
{
    public class GameTables
    {
        /// <summary>The hero a new role wears: the client's own default (UIWelcome.UploadData).</summary>
        public const string DefaultModelID = "normal_man";

        /// <summary>The hero item ids (hero.json).</summary>
        public readonly HashSet<string> Heroes;
        /// <summary>The free head icon and frame that come first (portrait.json: type 1 / 2, getway 0).</summary>
        public readonly string DefaultHeadIcon;
        public readonly string DefaultHeadFrame;

        public GameTables(string rawFolder)
        {
            Heroes = new HashSet<string>(Read<HeroRow>(rawFolder, "hero.json").Keys);
            if (!Heroes.Contains(DefaultModelID))
            {
                throw new InvalidDataException("hero.json has no " + DefaultModelID);
            }
            Dictionary<string, PortraitRow> portraits = Read<PortraitRow>(rawFolder, "portrait.json");
            DefaultHeadIcon = FirstFree(portraits, 1);
            DefaultHeadFrame = FirstFree(portraits, 2);
        }

        private static string FirstFree(Dictionary<string, PortraitRow> portraits, int type)
        {
            PortraitRow first = null;
            foreach (PortraitRow row in portraits.Values)
            {
                if (row.type == type && row.getway == 0 && (first == null || row.order < first.order))
                {
                    first = row;
                }
            }
            if (first == null)
            {
                throw new InvalidDataException("portrait.json has no free portrait of type " + type);
            }
            return first.itemId;
        }

        // A table is a JSON object of rows keyed by their id.
        public static Dictionary<string, T> Read<T>(string rawFolder, string file)
        {
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(Dictionary<string, T>),
                new DataContractJsonSerializerSettings { UseSimpleDictionaryFormat = true });
            using (FileStream stream = File.OpenRead(Path.Combine(rawFolder, file)))
            {
                return (Dictionary<string, T>)serializer.ReadObject(stream);
            }
        }

        [DataContract]
        private class HeroRow
        {
            [DataMember] public string itemID;
        }

        [DataContract]
        private class PortraitRow
        {
            [DataMember] public string itemId;
            [DataMember] public int type;
            [DataMember] public int order;
            [DataMember] public int getway;
        }
    }
}
