/*
 * Maps each ChipType reward to the atlas, sprite name and per-context pixel sizes used to draw its
 * icon, and applies that lookup to NGUI sprites. The component publishes itself through a static
 * instance in Awake, so callers can only reach it after that has run. The table is built once, on
 * the first read of IconSettingMap. SetSprite then picks one of five stored sizes according to the
 * ATTACHICON_TYPE it is given. Two helpers draw a fixed mailbox sprite and a fixed gift box sprite
 * without touching the table.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Besides the static instance, the only state is the lazily built table, and each instance of the
/// component builds its own copy.
/// </summary>
public class MailAwardIconTools : MonoBehaviour
{
    /// <summary>
    /// Stays null until some instance's Awake has run, so a call through it before then throws
    /// NullReferenceException.
    /// </summary>
    public static MailAwardIconTools m_pIns = null;
    private void Awake()
    {
        // Overwritten by every Awake, so if the scene holds two instances, the last one to wake
        // becomes the shared one.
        m_pIns = this;
    }
    /// <summary>
    /// Backing store for IconSettingMap: null until the first read of that property fills it, then
    /// reused for the life of the component.
    /// </summary>
    private IDictionary<ChipType, IconStruct> iconSettingMap = null;
    /// <summary>
    /// One row of the table: where an icon's sprite lives and the size to use in each display
    /// context that SetSprite handles. Because it is a value type, reading it from the dictionary
    /// hands back a copy, and changing that copy leaves the table unchanged.
    /// </summary>
    public struct IconStruct
    {
        /// <summary>
        /// Every row of the table stores its own dictionary key here.
        /// </summary>
        public ChipType AttachType;
        /// <summary>
        /// Passed together with SpriteName as the first two arguments of every sprite setter call
        /// in SetSprite.
        /// </summary>
        public ATLAS_TYPE Atlas;
        public string SpriteName;
        /// <summary>
        /// Size passed for ATTACHICON_TYPE.MAIN: 70 for most rows, 105 for the TRUEAWARD2_ATLAS
        /// rows and 0 for None.
        /// </summary>
        public int MaxSizeWhenMain;
        /// <summary>
        /// Size for ATTACHICON_TYPE.ALONE, the only context sent to SetSpriteDynamicMin instead of
        /// SetSpriteDynamicMax; for example 80 for Coin and 169 for PS4.
        /// </summary>
        public int MaxSizeWhenAlone;
        /// <summary>
        /// Size for any ATTACHICON_TYPE that none of the other SetSprite branches match: 45 for
        /// most rows, 106 for the TRUEAWARD_ATLAS and ADD4_ATLAS rows, and 70 for None, its only
        /// non-zero size.
        /// </summary>
        public int MaxSizeWhenAttach;
        /// <summary>
        /// Size for ATTACHICON_TYPE.PK_SLOT: 128 for the TRUEAWARD2_ATLAS rows and 160 for the
        /// TRUEAWARD_ATLAS and ADD4_ATLAS rows.
        /// </summary>
        public int PKLotterySize;
        /// <summary>
        /// Size for ATTACHICON_TYPE.PK_AWARD: 180 for the TRUEAWARD_ATLAS and ADD4_ATLAS rows, and
        /// equal to MaxSizeWhenAlone in every other row.
        /// </summary>
        public int LotteryTipSize;
        /// <summary>
        /// The argument order is main, alone, attach, PK slot, PK award, which differs from the
        /// order in which SetSprite tests its cases. A row such as Coin's 70, 80, 45, 70, 80
        /// therefore gives main 70, alone 80, attach 45, PK slot 70 and PK award 80.
        /// </summary>
        public IconStruct(ChipType _type, ATLAS_TYPE _atlas, string _spriteName, int _mainSize, int _aloneSize, int _attachSize, int _pkLotterySize, int _lotteryTipSize)
        {
            this.AttachType = _type;
            this.Atlas = _atlas;
            this.SpriteName = _spriteName;
            this.MaxSizeWhenMain = _mainSize;
            this.MaxSizeWhenAlone = _aloneSize;
            this.MaxSizeWhenAttach = _attachSize;
            this.PKLotterySize = _pkLotterySize;
            this.LotteryTipSize = _lotteryTipSize;
        }
        /// <summary>
        /// Gives the atlas enum name and the sprite name separated by two tabs, for example
        /// MAIN_ATLAS then ICON_Gold for Coin; the sizes are left out.
        /// </summary>
        public override string ToString()
        {
            return this.Atlas + "\t\t" + this.SpriteName;
        }
    }
    /// <summary>
    /// Builds the ChipType lookup table on the first read and returns the same instance afterwards.
    /// Reading a ChipType that has no row throws KeyNotFoundException, as the Dictionary indexer
    /// does. A new ChipType value therefore needs a row here before any sprite is set for it.
    /// </summary>
    public IDictionary<ChipType, IconStruct> IconSettingMap
    {
        get
        {
            // This null check is the only guard, so the table is built once per component
            // instance, and nothing here resets the field afterwards.
            if (null == this.iconSettingMap)
            {
                // The collection initializer calls Add for each row, so a repeated key would throw
                // ArgumentException on the first read of the property rather than at compile time.
                // The rows fall into size groups: currencies and items use 70, varying, 45, 70 and
                // the same value as alone; fragments use 70/105/45/70/105; TRUEAWARD2_ATLAS rows
                // use 105/105/45/128/105; TRUEAWARD_ATLAS and ADD4_ATLAS rows use
                // 70/169/106/160/180; None comes last with zeros except its attach size.
                this.iconSettingMap = new Dictionary<ChipType, IconStruct>
                {
                    {
                        ChipType.Coin,
                        new IconStruct(ChipType.Coin, ATLAS_TYPE.MAIN_ATLAS, "ICON_Gold",70, 80,45 , 70 , 80)
                    },
                    {
                        ChipType.Gem,
                        new IconStruct(ChipType.Gem, ATLAS_TYPE.MAIN_ATLAS, "Icon_Candy",70, 65,45 , 70 , 65)
                    },
                    {
                        ChipType.IBDash,
                        new IconStruct(ChipType.IBDash, ATLAS_TYPE.ITEM_ATLAS, "ICON_Pusher",70, 100,45 , 70 , 100)
                    },
                    {
                        ChipType.IBMoreHP,
                        new IconStruct(ChipType.IBMoreHP, ATLAS_TYPE.ITEM_ATLAS, "ICON_Encourage",70, 100,45 , 70 , 100)
                    },
                    {
                        ChipType.IBPlane,
                        new IconStruct(ChipType.IBPlane, ATLAS_TYPE.ITEM_ATLAS, "ICON_Start running", 70, 100,45 , 70 , 100)
                    },
                    {
                        ChipType.IPDash,
                        new IconStruct(ChipType.IPDash, ATLAS_TYPE.ITEM_ATLAS, "ICON_Jet rocket",70, 100,45 , 70 , 100)
                    },
                    {
                        ChipType.IPHealHP,
                        new IconStruct(ChipType.IPHealHP, ATLAS_TYPE.ITEM_ATLAS, "ICON_Bottle", 70, 100,45 , 70 , 100)
                    },
                    {
                        ChipType.IPShield,
                        new IconStruct(ChipType.IPShield, ATLAS_TYPE.ITEM_ATLAS, "ICON_Protection cover", 70, 100,45 , 70 , 100)
                    },
                    //--------------ICON三角形为碎片
                    {
                        ChipType.PanadaChip,
                        new IconStruct(ChipType.PanadaChip, ATLAS_TYPE.TUTORIAL_ATLAS, "Fragment_Panda",70, 105,45 , 70 , 105)
                    },
                    {
                        ChipType.SugarChip,
                        new IconStruct(ChipType.SugarChip, ATLAS_TYPE.TUTORIAL_ATLAS, "Fragment_Mianhuatang",70, 105,45 , 70 , 105)
                    },
                    {
                        ChipType.XiaoMingChip,
                        new IconStruct(ChipType.XiaoMingChip, ATLAS_TYPE.TUTORIAL_ATLAS, "Fragment_Xiaoming",70, 105,45 , 70 , 105)
                    },
                    {
                        ChipType.MotherChip,
                        new IconStruct(ChipType.MotherChip, ATLAS_TYPE.TUTORIAL_ATLAS, "Fragment_Mum",70, 105,45 , 70 , 105)
                    },
                    {
                        ChipType.FatherChip,
                        new IconStruct(ChipType.FatherChip, ATLAS_TYPE.TUTORIAL_ATLAS, "Fragment_Dad",70, 105,45 , 70 , 105)
                    },
                    {
                        ChipType.MeiXianChip,
                        new IconStruct(ChipType.MeiXianChip, ATLAS_TYPE.TUTORIAL_ATLAS, "Fragment_Meixian",70, 105,45 , 70 , 105)
                    },
                    {
                        ChipType.Lantern,
                        new IconStruct(ChipType.Lantern, ATLAS_TYPE.ADD2_ATLAS, "Icon_Lantern", 70, 65,45 , 70 , 65)
                    },
                    //-----------------奖励BUTTON
                    //B
                    {
                        ChipType.SonCloth_B,
                        new IconStruct(ChipType.SonCloth_B, ATLAS_TYPE.TRUEAWARD2_ATLAS, "Gift_UnlockDatouB", 105, 105,45,128 , 105)
                    },
                    {
                        ChipType.MotherCloth_B,
                        new IconStruct(ChipType.MotherCloth_B, ATLAS_TYPE.TRUEAWARD2_ATLAS, "Gift_UnlockMumB", 105, 105,45 ,128 , 105)
                    },
                    {
                        ChipType.XiaoMingCloth_B,
                        new IconStruct(ChipType.XiaoMingCloth_B, ATLAS_TYPE.TRUEAWARD2_ATLAS, "Gift_UnlockXiaomingB", 105, 105,45 ,128 , 105)
                    },
                    {
                        ChipType.SuagrCloth_B,
                        new IconStruct(ChipType.SuagrCloth_B, ATLAS_TYPE.TRUEAWARD2_ATLAS, "Gift_MianhuatangB", 105, 105,45 ,128 , 105)
                    },
                    {
                        ChipType.PandaCloth_B,
                        new IconStruct(ChipType.PandaCloth_B, ATLAS_TYPE.TRUEAWARD2_ATLAS, "Gift_UnlockDuduB", 105, 105,45 ,128 , 105)
                    },
                    {
                        ChipType.BHFatherCloth_B,
                        new IconStruct(ChipType.BHFatherCloth_B, ATLAS_TYPE.TRUEAWARD2_ATLAS, "Gift_UnlockDadB", 105, 105,45 ,128 , 105)
                    },
                    {
                        ChipType.MeiXianCloth_B,
                        new IconStruct(ChipType.MeiXianCloth_B, ATLAS_TYPE.TRUEAWARD2_ATLAS, "Gift_MeixianB", 105, 105,45 ,128 , 105)
                    },
                    {
                        ChipType.IronFaceManCloth_B,
                        new IconStruct(ChipType.IronFaceManCloth_B, ATLAS_TYPE.TRUEAWARD2_ATLAS, "Gift_UnlockTiemianB", 105, 105,45 ,128 , 105)
                    },
                    //A
                    {
                        ChipType.SonCloth_A,
                        new IconStruct(ChipType.SonCloth_A, ATLAS_TYPE.TRUEAWARD2_ATLAS, "Gift_UnlockDatouA", 105, 105,45 ,128 , 105)
                    },
                    {
                        ChipType.MotherCloth_A,
                        new IconStruct(ChipType.MotherCloth_A, ATLAS_TYPE.TRUEAWARD2_ATLAS, "Gift_UnlockMumbA", 105, 105,45 ,128 , 105)
                    },
                    {
                        ChipType.XiaoMingCloth_A,
                        new IconStruct(ChipType.XiaoMingCloth_A, ATLAS_TYPE.TRUEAWARD2_ATLAS, "Gift_UnlockXiaomingA", 105, 105,45 ,128 , 105)
                    },
                    {
                        ChipType.SuagrCloth_A,
                        new IconStruct(ChipType.SuagrCloth_A, ATLAS_TYPE.TRUEAWARD2_ATLAS, "Gift_MianhuatangA", 105, 105,45 ,128 , 105)
                    },
                    {
                        ChipType.PandaCloth_A,
                        new IconStruct(ChipType.PandaCloth_A, ATLAS_TYPE.TRUEAWARD2_ATLAS, "Gift_UnlockDuduA", 105, 105,45 ,128 , 105)
                    },
                    {
                        ChipType.BHFatherCloth_A,
                        new IconStruct(ChipType.BHFatherCloth_A, ATLAS_TYPE.TRUEAWARD2_ATLAS, "Gift_UnlockDadA", 105, 105,45 ,128 , 105)
                    },
                    {
                        ChipType.MeiXianCloth_A,
                        new IconStruct(ChipType.MeiXianCloth_A, ATLAS_TYPE.TRUEAWARD2_ATLAS, "Gift_MeixianA", 105, 105,45 ,128 , 105)
                    },
                    {
                        ChipType.IronFaceManCloth_A,
                        new IconStruct(ChipType.IronFaceManCloth_A, ATLAS_TYPE.TRUEAWARD2_ATLAS, "Gift_UnlockTiemianA", 105, 105,45 ,128 , 105)
                    },

                    //S
                    {
                        ChipType.SonCloth_S,
                        new IconStruct(ChipType.SonCloth_S, ATLAS_TYPE.TRUEAWARD2_ATLAS, "Gift_UnlockDatouS", 105, 105,45 ,128 , 105)
                    },
                    {
                        ChipType.MotherCloth_S,
                        new IconStruct(ChipType.MotherCloth_S, ATLAS_TYPE.TRUEAWARD2_ATLAS, "Role_UnlockMumbS", 105, 105,45 ,128 , 105)
                    },
                    {
                        ChipType.XiaoMingCloth_S,
                        new IconStruct(ChipType.XiaoMingCloth_S, ATLAS_TYPE.TRUEAWARD2_ATLAS, "Gift_UnlockXiaomingS", 105, 105,45 ,128 , 105)
                    },
                    {
                        ChipType.SuagrCloth_S,
                        new IconStruct(ChipType.SuagrCloth_S, ATLAS_TYPE.TRUEAWARD2_ATLAS, "Gift_MianhuatangS", 105, 105,45 ,128 , 105)
                    },
                    {
                        ChipType.PandaCloth_S,
                        new IconStruct(ChipType.PandaCloth_S, ATLAS_TYPE.TRUEAWARD2_ATLAS, "Gift_UnlockDuduS", 105, 105,45 ,128 , 105)
                    },
                    {
                        ChipType.BHFatherCloth_S,
                        new IconStruct(ChipType.BHFatherCloth_S, ATLAS_TYPE.TRUEAWARD2_ATLAS, "Gift_UnlockDadS", 105, 105,45 ,128 , 105)
                    },
                    {
                        ChipType.MeiXianCloth_S,
                        new IconStruct(ChipType.MeiXianCloth_S, ATLAS_TYPE.TRUEAWARD2_ATLAS, "Gift_MeixianS", 105, 105,45 ,128 , 105)
                    },
                    {
                        ChipType.IronFaceManCloth_S,
                        new IconStruct(ChipType.IronFaceManCloth_S, ATLAS_TYPE.TRUEAWARD2_ATLAS, "Gift_UnlockTiemianS", 105, 105,45 ,128 , 105)
                    },
                    {
                        ChipType.Cu,
                        new IconStruct(ChipType.Cu, ATLAS_TYPE.ADD3_ATLAS, "Icon_Copper",70, 105,45 , 70 , 105)
                    },
                    {
                        ChipType.Ag,
                        new IconStruct(ChipType.Ag, ATLAS_TYPE.ADD3_ATLAS, "Icon_Silver", 70, 105,45 , 70 , 105)
                    },
                    {
                        ChipType.Au,
                        new IconStruct(ChipType.Au, ATLAS_TYPE.ADD3_ATLAS, "Icon_Gold", 70, 105,45 , 70 , 105)
                    },
                    //---------------------新添礼物
                    {
                        ChipType.PS4,
                        new IconStruct(ChipType.PS4, ATLAS_TYPE.TRUEAWARD_ATLAS, "Reward_Ps4", 70, 169,106 , 160, 180)
                    },
                    {
                        ChipType.iPhone6s,
                        new IconStruct(ChipType.iPhone6s, ATLAS_TYPE.TRUEAWARD_ATLAS, "Reward_Iphone6s", 70, 169,106 ,160, 180)
                    },
                    {
                        ChipType.XBoxOne,
                        new IconStruct(ChipType.XBoxOne, ATLAS_TYPE.TRUEAWARD_ATLAS, "Reward_Xbox one", 70, 169,106 , 160, 180)
                    },
                    {
                        ChipType.Baymax,
                        new IconStruct(ChipType.Baymax, ATLAS_TYPE.TRUEAWARD_ATLAS, "Reward_Dabai", 70, 169,106 , 160, 180)
                    },
                    {
                        ChipType.Family,
                        new IconStruct(ChipType.Family,ATLAS_TYPE.ADD4_ATLAS, "Icon_One", 70, 169,106,160, 180)
                    },
                    {
                        ChipType.Scooter,
                        new IconStruct(ChipType.Scooter, ATLAS_TYPE.ADD4_ATLAS, "Icon_Two", 70,  169,106,160, 180)
                    },
                    {
                        ChipType.PlayGun,
                        new IconStruct(ChipType.PlayGun, ATLAS_TYPE.ADD4_ATLAS, "Icon_Three", 70,  169,106,160, 180)
                    },
                    {
                        ChipType.CuteBag,
                        new IconStruct(ChipType.CuteBag, ATLAS_TYPE.ADD4_ATLAS, "Icon_Four", 70,  169,106,160, 180)
                    },
                    {
                        ChipType.MagicGift,
                        new IconStruct(ChipType.MagicGift, ATLAS_TYPE.ADD4_ATLAS, "Icon_Five", 70,  169,106,160, 180)
                    },
                    {
                        ChipType.Auditoys,
                        new IconStruct(ChipType.Auditoys, ATLAS_TYPE.TRUEAWARD_ATLAS, "Reward_Audi toys", 70, 169,106 , 160, 180)
                    },
                    {
                        ChipType.Book,
                        new IconStruct(ChipType.Book, ATLAS_TYPE.TRUEAWARD_ATLAS, "Reward_Book", 70, 169,106 , 160, 180)
                    },
                    {
                       ChipType.Deformationtoys,
                        new IconStruct(ChipType.Deformationtoys, ATLAS_TYPE.TRUEAWARD_ATLAS, "Reward_Deformation toys", 70, 169,106 , 160, 180)
                    },
                    {
                        ChipType.Disney,
                        new IconStruct(ChipType.Disney, ATLAS_TYPE.TRUEAWARD_ATLAS, "Reward_Disney", 70, 169,106 , 160, 180)
                    },
                    {
                        ChipType.Doraemon,
                        new IconStruct(ChipType.Doraemon, ATLAS_TYPE.TRUEAWARD_ATLAS, "Reward_Doraemon", 70, 169,106 , 160, 180)
                    },
                    {
                        ChipType.DVD,
                        new IconStruct(ChipType.DVD, ATLAS_TYPE.TRUEAWARD_ATLAS, "Reward_DVD", 70, 169,106 , 160, 180)
                    },
                    {
                        ChipType.Gun,
                        new IconStruct(ChipType.Gun, ATLAS_TYPE.TRUEAWARD_ATLAS, "Reward_gun", 70, 169,106 , 160, 180)
                    },
                    {
                        ChipType.Hut,
                        new IconStruct(ChipType.Hut, ATLAS_TYPE.TRUEAWARD_ATLAS, "Reward_Hut", 70, 169,106 , 160, 180)
                    },
                    {
                        ChipType.IceSkate,
                        new IconStruct(ChipType.IceSkate, ATLAS_TYPE.TRUEAWARD_ATLAS, "Reward_ice skates", 70, 169,106 , 160, 180)
                    },
                    {
                        ChipType.PencilBox,
                        new IconStruct(ChipType.PencilBox, ATLAS_TYPE.TRUEAWARD_ATLAS, "Reward_pencil box", 70, 169,106 , 160, 180)
                    },
                    {
                        ChipType.Pillow,
                        new IconStruct(ChipType.Pillow, ATLAS_TYPE.TRUEAWARD_ATLAS, "Reward_Pillow", 70, 169,106 , 160, 180)
                    },
                    {
                        ChipType.SchoolSuit,
                        new IconStruct(ChipType.SchoolSuit, ATLAS_TYPE.TRUEAWARD_ATLAS, "Reward_School suit", 70, 169,106 , 160, 180)
                    },
                    {
                        ChipType.Skate,
                        new IconStruct(ChipType.Skate, ATLAS_TYPE.TRUEAWARD_ATLAS, "Reward_Skate", 70, 169,106 , 160, 180)
                    },
                    {
                        ChipType.Wenjutaozhuang,
                        new IconStruct(ChipType.Wenjutaozhuang, ATLAS_TYPE.TRUEAWARD_ATLAS, "Reward_Wenjutaozhuang", 70, 169,106 , 160, 180)
                    },
                    {
                        ChipType.Jimu,
                        new IconStruct(ChipType.Jimu, ATLAS_TYPE.TRUEAWARD_ATLAS, "Reward_Jimu", 70, 169,106 , 160, 180)
                    },
                    {
                        ChipType.Pintu,
                        new IconStruct(ChipType.Pintu, ATLAS_TYPE.TRUEAWARD_ATLAS, "Reward_Pintu", 70, 169,106 , 160, 180)
                    },
                    {
                        ChipType.Qichejimu,
                        new IconStruct(ChipType.Qichejimu, ATLAS_TYPE.TRUEAWARD_ATLAS, "Reward_Qichejimu", 70, 169,106 , 160, 180)
                    },
                    {
                        ChipType.Baozheng,
                        new IconStruct(ChipType.Baozheng, ATLAS_TYPE.TRUEAWARD_ATLAS, "Reward_Baozheng", 70, 169,106 , 160, 180)
                    },
                    {
                        ChipType.TF,
                        new IconStruct(ChipType.TF, ATLAS_TYPE.TRUEAWARD_ATLAS, "Reward_TF", 70, 169,106 , 160, 180)
                    },
                    {
                        ChipType.Shoubiao,
                        new IconStruct(ChipType.Shoubiao, ATLAS_TYPE.TRUEAWARD_ATLAS, "Reward_Shoubiaov", 70, 169,106 , 160, 180)
                    },
                    {
                         ChipType.Saiche,
                        new IconStruct(ChipType.Saiche, ATLAS_TYPE.TRUEAWARD_ATLAS, "Reward_Saiche", 70, 169,106 , 160, 180)
                    },
                    {

                        ChipType.Jiqiren,
                        new IconStruct(ChipType.Jiqiren, ATLAS_TYPE.TRUEAWARD_ATLAS, "Reward_Jiqiren", 70, 169,106 , 160, 180)
                    },
                    {
                        ChipType.Feiji,
                        new IconStruct(ChipType.Feiji, ATLAS_TYPE.TRUEAWARD_ATLAS, "Reward_Feiji", 70, 169,106 , 160, 180)
                    },
                    {
                        ChipType.Hezi,
                        new IconStruct(ChipType.Hezi, ATLAS_TYPE.TRUEAWARD_ATLAS, "Reward_Hezi", 70, 169, 106, 160, 180)
                    },
                    {
                        ChipType.None,
                        new IconStruct(ChipType.None, ATLAS_TYPE.OTHER_ATLAS, "ICON_Label",  0, 0,70, 0 , 0)
                    },
                };
            }
            // Returns the cached, mutable instance, so a caller that edits it changes what every
            // later SetSprite call on this component sees.
            return this.iconSettingMap;
        }
    }
    /// <summary>
    /// Looks up the row for _type and hands its atlas, its sprite name and the size chosen by
    /// _iconType to the sprite. An unmapped _type throws before the sprite is touched. For example,
    /// ChipType.PS4 with PK_SLOT passes TRUEAWARD_ATLAS, Reward_Ps4 and 160. Each branch reads the
    /// property three times, but after the first build these are plain dictionary lookups.
    /// </summary>
    public void SetSprite(ref UISprite _sprite, ChipType _type, ATTACHICON_TYPE _iconType)
    {
        if (_iconType == ATTACHICON_TYPE.MAIN)
        {
            // MAIN uses MaxSizeWhenMain, for example 70 for Coin and 105 for any TRUEAWARD2_ATLAS
            // row; for None it passes 0.
            _sprite.SetSpriteDynamicMax(IconSettingMap[_type].Atlas, IconSettingMap[_type].SpriteName, IconSettingMap[_type].MaxSizeWhenMain);
        }
        else if (_iconType == ATTACHICON_TYPE.ALONE)
        {
            // ALONE is the only context routed to SetSpriteDynamicMin; MailAwardItem uses it for
            // each attachment it shows.
            _sprite.SetSpriteDynamicMin(IconSettingMap[_type].Atlas, IconSettingMap[_type].SpriteName, IconSettingMap[_type].MaxSizeWhenAlone);
        }
        else if (_iconType == ATTACHICON_TYPE.PK_SLOT)
        {
            // PK_SLOT uses PKLotterySize, which differs from the MAIN size only in the
            // TRUEAWARD2_ATLAS rows (128 against 105) and the TRUEAWARD_ATLAS and ADD4_ATLAS rows
            // (160 against 70).
            _sprite.SetSpriteDynamicMax(IconSettingMap[_type].Atlas, IconSettingMap[_type].SpriteName, IconSettingMap[_type].PKLotterySize);
        }
        else if (_iconType == ATTACHICON_TYPE.PK_AWARD)
        {
            // PK_AWARD uses LotteryTipSize, for example 65 for Gem and 180 for Book.
            _sprite.SetSpriteDynamicMax(IconSettingMap[_type].Atlas, IconSettingMap[_type].SpriteName, IconSettingMap[_type].LotteryTipSize);
        }
        else
        {
            // Reached by any ATTACHICON_TYPE value other than the four tested above; it uses the
            // attach size, 45 for Coin and 70 for None.
            _sprite.SetSpriteDynamicMax(IconSettingMap[_type].Atlas, IconSettingMap[_type].SpriteName, IconSettingMap[_type].MaxSizeWhenAttach);
        }
    }
    /// <summary>
    /// Draws a fixed mailbox sprite from ADD2_ATLAS at size 75, independent of the table.
    /// </summary>
    public void ShowMailIcon(ref UISprite _icon)
    { 
        _icon.SetSpriteDynamicMax(ATLAS_TYPE.ADD2_ATLAS, "Icon_mailbox", 75);
    }
    /// <summary>
    /// Draws a fixed gift box sprite from CHARACTER_ATLAS. The size is 70 when _type is PK_SLOT,
    /// which is also the default, and 100 for any other type, so PK_AWARD gives 100.
    /// </summary>
    public void ShowBoxIcon(ref UISprite _icon, ATTACHICON_TYPE _type = ATTACHICON_TYPE.PK_SLOT)
    {
        _icon.SetSpriteDynamicMax(ATLAS_TYPE.CHARACTER_ATLAS, "Icon_Gift box1", _type == ATTACHICON_TYPE.PK_SLOT ? 70 : 100);
    }
}
