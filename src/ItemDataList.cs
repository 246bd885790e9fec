/*
 * Turns raw Hashtable records into ItemData objects and indexes them by id. ConvertData maps one
 * record to an ItemData. InitData rebuilds itemDict from whatever dataList holds at that moment.
 * GetData reads only from itemDict, so lookups made before InitData runs find nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


    public class ItemDataList : AssetData<ItemData> 
    {
        public Dictionary<string, ItemData> itemDict = new Dictionary<string, ItemData>();

        public ItemDataList()
        {
        }

        public void InitData()
        {
            itemDict.Clear();
            // Dictionary.Add throws on a duplicate id, so two entries sharing an id stop the
            // rebuild partway.
            for (int i = 0; i < dataList.Count; i++)
            {
                ItemData itemData = dataList[i];
                itemDict.Add(itemData.id, itemData);
            }
        }

        public ItemData GetData(string id)
        {
            // A missing id logs a message and returns null rather than throwing, so callers must
            // check for null.
            if (itemDict.ContainsKey(id))
            {
                return itemDict[id];
            }
            else
            {
                Debug.Log("dataDict not Contains" + id + "Key");
                return null;
            }
        }

        public override void ParseRawManual(string jsonString)
        {
            base.ParseRawManual(jsonString);
        }

        protected override object ConvertData(object go)
        {
            // Numeric fields use direct casts, so a missing key or a value not boxed as int
            // throws, while string fields use as and become null instead; isShow equal to 1 gives
            // true, and any other value gives false.
            var collect = go as Hashtable;
            ItemData itemData = new ItemData
            {
                id = collect["itemId"] as string,
                type = (EnumItemType)collect["type"],
                subType = (int)collect["subType"],
                pos = collect["pos"] as string,
                name = collect["name"] as string,
                desc = collect["description"] as string,
                isShowInBag = (int)collect["isShow"] == 1 ? true : false,
                quality = (EnumItemQuality)collect["quality"],
                icon = collect["icon"] as string,
                model = collect["model"] as string,
                model_women = collect["model_women"] as string,
                modelItem = collect["instance"] as string,
                stack = (int)collect["stack"],
                var1 = (int)collect["var1"],
                var2 = collect["var2"] as string,
                var3 = (int)collect["var3"],
                price = (int)collect["price"],
                uiPath = collect["itemUsedPath"] as string

            };
            return itemData;
        }

    }
