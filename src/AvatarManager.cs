/*
 * Keeps the list of avatar sprite names taken from the current theme's atlas, converts between a
 * player's stored avatar index and a sprite name, and builds random two-word display names. On
 * Start the theme atlas is set as the replacement of avatarAtlas, and only then are the sprite
 * names copied. IsReady turns true only if at least one name was found. PlayerAvatar reads the
 * stored index lazily, and setting it writes the index back to the player and saves. Index -1
 * means a random avatar and AvatarSlot.FB_INDEX stands for the Facebook picture, so lookups in
 * both directions handle those two values apart from list positions.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class AvatarManager : MonoSingleton<AvatarManager>
{
    /// <summary>
    /// Shared atlas whose replacement is pointed at the theme's avatar atlas; its sprite list is
    /// the source of avatarList.
    /// </summary>
    public UIAtlas avatarAtlas;
    /// <summary>
    /// Set only by GetAvatarList, and only when the list ends up non-empty.
    /// </summary>
    private bool isReady;
    /// <summary>
    /// Sprite names in atlas order. A name's position here is the avatar index saved on the player,
    /// so reordering the atlas changes which avatar a stored index means.
    /// </summary>
    private List<string> avatarList = new List<string>();

    ////////////////////////////
    //Current player avatar
    ///////////////////////////
    private string playerAvatar = string.Empty;


    ///////////////////////////
    //Random display name
    ///////////////////////////
    static string[] _Adjectives = {
            "Clever",
            "Charming",
            "Lucky",
            "Blessed",
            "Upscale",
            "Opulent",
            "Likable",
            "Sweet",
            "Alluring",
            "Magnetic",
            "Golden",
            "Elite",
            "Brainy",
            "Brilliant",
            "Handsome",
            "Pretty",
            "Foxy",
            "Savvy",
            "Pro",
            "Wise",
            "Witty",
            "Smart",
            "Sprightly",
            "Slick",
            "Cunning",
            "Subtle",
            "Bright",
            "Crazy",
            "Unique",
            "Cuddly",
            "Racy",
            "Spicy",
            "Slinky",
            "Warm",
            "Cool",
            "Smooth",
            "Smarmy",
            "Wintry",
            "Tranquil",
            "Dreamy",
            "Liberal",
            "Carefree",
            "Sparkly",
            "Exotic",
            "Tender",
            "Wild",
            "Daring",
            "Loving",
            "Poetic",
            "Gentle",
            "Romantic",
            "Ardent",
            "Sultry",
            "Fervent",
            "Devout",
            "Pious",
            "Hearty",
            "Eager",
            "Fiery",
            "Wishful",
            "Heated",
            "Zealous",
            "Fierce",
            "Strong",
            "Powerful",
            "Earnest",
            "Keen",
            "Bold",
            "Stormy",
            "Untamed",
            "Mighty",
            "Neon",
            "Flying",
            "Tricky",
            "Sturdy",
            "Zen",
            "Rosy",
            "Flowery",
            "Major",
            "Cosmic",
            "Blazing",
            "Mega",
            "Delicate",
            "Elegant",
            "Fragile",
            "Rare",
            "Soft",
            "Profound",
            "Flawless",
            "Fine",
            "Great",
            "Grand",
            "Superior",
            "Lovely",
            "Ornate",
            "Dapper",
            "Stylish",
            "Noble",
            "Chic",
            "Classy",
            "Jazzy",
            "Nifty",
            "Trendy",
            "Dashing",
            "Swanky",
            "Ritzy",
            "Sassy",
            "Showy"
            };
    static string[] _Nouns= {
            "Gambler",
            "Cowgirl",
            "Cowboy",
            "Mistress",
            "Master",
            "Captain",
            "Momma",
            "Papa",
            "Alien",
            "Artist",
            "Guru",
            "Maestro",
            "Savant",
            "Maven",
            "Mermaid",
            "Merman",
            "Angel",
            "Wrangler",
            "Officer",
            "King",
            "Queen",
            "Soldier",
            "Winner",
            "Coach",
            "Viking",
            "Elf",
            "Lioness",
            "Puma",
            "Warrior",
            "Ruler",
            "Chief",
            "Highroller",
            "Biker",
            "Gangster",
            "Princess",
            "Prince",
            "Jester",
            "Joker",
            "Pioneer",
            "Goddess",
            "Mayor",
            "Player",
            "Aardvark",
            "Alpaca",
            "Llama",
            "Badger",
            "Dolphin",
            "Unicorn",
            "Koala",
            "Coyote",
            "Falcon",
            "Goose",
            "Jackal",
            "Jaguar",
            "Magpie",
            "Panther",
            "Wizard",
            "Raven",
            "Seahorse",
            "Swan",
            "Bandit",
            "Heiress",
            "Prodigy",
            "Egghead",
            "Celeb",
            "Hotshot",
            "Superstar",
            "Aviator",
            "Magnate",
            "Bigwig",
            "Hero",
            "Daredevil",
            "Heroine",
            "Pirate",
            "Outlaw",
            "Pilgrim",
            "Settler",
            "Jewel",
            "Duke",
            "Baron",
            "Dame",
            "Lady",
            "Knight",
            "Admiral",
            "Deacon",
            "Diva",
            "Mystic",
            "Saint",
            "Sister",
            "Prophet",
            "Lotus",
            "Pharoah",
            "Turtle",
            "Bunny",
            "Mogul",
            "Tycoon",
            "Empress",
            "Czar",
            "Butterfly",
            "Ladybug"
        };

    public static string getRandomName()
    {
        // Picks an adjective and a noun independently, giving results such as "Lucky Gambler"; the
        // integer Random.Range excludes its upper bound, so every entry of each array can be
        // chosen.
        return string.Format("{0} {1}", _Adjectives[UnityEngine.Random.Range(0, _Adjectives.Length)], _Nouns[UnityEngine.Random.Range(0, _Nouns.Length)]);
    }

    void Start()
    {
        // Order matters here: the replacement atlas is assigned before GetAvatarList reads sprite
        // names through avatarAtlas.
        GetGameAvatars();
        GetAvatarList();
    }

    public bool IsReady {
        get {
            return isReady;
        }
    }
    
    public string PlayerAvatar
    {
        get
        {
            // Resolved on the first read after the player exists. If the stored index is -1, a
            // random sprite is chosen and cached, but the index on the player is left unchanged.
            if(string.IsNullOrEmpty(playerAvatar) && App.Player != null)
            {
                playerAvatar = GetSpriteFromIndex(App.Player.Properties.profile_avatar_id);
            }
            return playerAvatar;
        }
        set
        {
            if(App.Player != null)
            {
                // Stores the list position of the name, or FB_INDEX for "facebook"; an unknown
                // name is stored as 0.
                App.Player.Properties.profile_avatar_id = GetIndexFromSprite(value);
                App.Player.SaveState();
            }
            playerAvatar = value;
        }
    }
    
    void GetGameAvatars()
    {
        // Without a theme atlas the replacement is not set and an error is logged, but
        // GetAvatarList still runs afterwards on whatever avatarAtlas holds.
        if (GameColorTheme.currentGameColorTheme.avatarsAtlas)
        {
            UIAtlas atlas = GameColorTheme.currentGameColorTheme.avatarsAtlas;
			avatarAtlas.replacement = atlas;
        }
        else
        {
            Debug.LogError("No avatar atlas defined in GameColorTheme", GameColorTheme.currentGameColorTheme);
        }
    }

    public List<string> AvatarList
    {
        get
        {
            // Returns the list itself, so a caller that changes it also changes every index
            // lookup.
            return avatarList;
        }
    }
    
    public string GetSpriteFromIndex(int index)
    {
        // Example with five names: FB_INDEX returns "facebook", -1 becomes a random position, and
        // 3 returns the fourth name. An index of 7, or any negative value other than these two,
        // returns an empty string.
        if(index == AvatarSlot.FB_INDEX)
        {
            return "facebook";
        }
        else if (index == -1)
        {
            index = GetRandomIndexAvatar();
        }
        
        if (index >= avatarList.Count || index < 0)
        {
            return string.Empty;
        }
        
        return avatarList[index];
    }
    
    public int GetRandomIndexAvatar()
    {
        // With an empty list Random.Range(0, 0) returns 0, which GetSpriteFromIndex then treats as
        // out of range and answers with an empty string.
        if (avatarList == null)
        {
            return 0;
        }
        return UnityEngine.Random.Range(0, avatarList.Count);
    }
    
    public int GetIndexFromSprite(string spriteName)
    {
        // "facebook" maps to FB_INDEX, matching the reverse case in GetSpriteFromIndex.
        if(spriteName.Equals("facebook"))
        {
            return AvatarSlot.FB_INDEX;
        }
        
        int index = avatarList.FindIndex(delegate(string avatar)
        {
           return avatar.Equals(spriteName); 
        });
        
        // A name not found in the list falls back to index 0, the first avatar, rather than to -1.
        return index >= 0? index : 0;
    }
    
    void GetAvatarList()
    {
        for (int i = 0; i < avatarAtlas.spriteList.Count; i++)
        {
            avatarList.Add(avatarAtlas.spriteList[i].name);
        }
        // The "bigstar" sprite is kept out of the choosable avatars. Removing it shifts every
        // later name down one position, and the stored indexes count on that shift.
        avatarList.Remove("bigstar");
        if (avatarList.Count > 0)
        {
            isReady = true;
        }
    }

}
