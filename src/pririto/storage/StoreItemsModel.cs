/*
 * Builds store pack data from the model's mainDataSource. The CoinPack, KeyPack, PowerUpPack and
 * Dauber lists become one dictionary keyed by the category names defined here. Each value is a
 * list of JsonDictionary entries holding price, name and sprite, and non-dauber entries also hold
 * amount. getDauber searches the Dauber list directly.
 */
using System.Collections;
using System.Collections.Generic;
using pririto.storage;

namespace pririto.storage {
    public class StoreItemsModel : DefaultModel {

        public const string COINS = "Coin Packs";
        public const string KEYS = "Key Packs";
        public const string POWERUPS = "PowerUp Packs";
        public const string DAUBERS = "Daubers";

        private static Dictionary<string, int> ta;

        public StoreItemsModel() : base() {
        }
        public StoreItemsModel(IDictionary data) : base(data) {
        }

        /// <summary>
        /// Returns the first dauber entry that has id as a key, or null when none does.
        /// </summary>
        public IDictionary getDauber(string id) {
            IList list = this.mainDataSource["Dauber"] as IList;
            for (int i = 0; i < list.Count; i++) {
                Dictionary<string,object> dauber = list[i] as Dictionary<string,object>;
                if (dauber.ContainsKey(id)) {
                    return dauber;
                }
            }
            return null;
        }

        /// <summary>
        /// A new dictionary is built on every call, so each caller gets its own copy of the
        /// converted lists.
        /// </summary>
        public Dictionary<string, object> getPacks() {
            return this.processPacks();
        }

        private Dictionary<string,object> processPacks() {
            Dictionary<string, object> storePacks = new Dictionary<string, object>();
            storePacks.Add(COINS, this.processList(this.mainDataSource["CoinPack"] as IList, COINS));
            storePacks.Add(KEYS, this.processList(this.mainDataSource["KeyPack"] as IList, KEYS));
            storePacks.Add(POWERUPS, this.processList(this.mainDataSource["PowerUpPack"] as IList, POWERUPS));
            storePacks.Add(DAUBERS, this.processList(this.mainDataSource["Dauber"] as IList, DAUBERS));

            return storePacks;
        }

        private List<JsonDictionary> processList(IList objects, string itemType) {
            List<JsonDictionary> convertedPacks = new List<JsonDictionary>();
            for (int i = 0; i < objects.Count; i++) {
                IDictionary item = objects[i] as IDictionary;

                JsonDictionary convertedItem = new JsonDictionary();

                string itemName;
                // Pack entries are named by category and 1-based position, for example the third
                // coin pack is "Coin Packs_3", with price and count parsed as int.
                if (itemType != DAUBERS) {
                    itemName = itemType + "_" + (i + 1);
                    convertedItem.Add("price", int.Parse(item["price"].ToString()));
                    convertedItem.Add("amount", int.Parse(item["count"].ToString()));
                } else {
                    // Daubers take their name from getDataName and their price from the value
                    // stored under that name, and they have no amount.
                    itemName = this.getDataName(item);
                    convertedItem.Add("price", int.Parse(item[itemName].ToString()));
                }

                convertedItem.Add("name", itemName);
                convertedItem.Add("sprite", this.getImageforItem(itemType, itemName));
                convertedPacks.Add(convertedItem);
            }

            return convertedPacks;
        }

        /// <summary>
        /// Coin, key and power-up packs each share one fixed sprite, and any other type uses the
        /// item name as its sprite.
        /// </summary>
        private string getImageforItem(string itemType, string itemName) {

            switch (itemType) {
                case StoreItemsModel.COINS:
                    return "coin";
                case StoreItemsModel.KEYS:
                    return "key3";
                case StoreItemsModel.POWERUPS:
                    return "bolt3";
            }

            return itemName; //item images are the item name
        }
    }
}
