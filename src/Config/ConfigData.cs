/*
 * Holds one flat set of game tuning values (AI counts, timings, ranges, coin drops, map icon
 * sizes, sound names, colours) and fills them from the child elements of one XML node. Load walks
 * the node's direct children, lowercases each element name and matches it against a fixed list of
 * keys, then converts the element's inner text and writes it into the matching property. Every
 * value lives in one instance. Nothing is reset between loads, so a value stays at its field
 * initializer or its previous value until an element for it is read. Parsing errors from Convert
 * are not caught and leave the object partly filled.
 */
using System;
using System.Globalization;
using System.Xml;

namespace Config
{
    /// <summary>
    /// Plain data holder. Each property is a direct get/set over its backing field with no checks,
    /// so callers may overwrite any loaded value at any time.
    /// </summary>
    class ConfigData
    {
        /// <summary>
        /// Public field, not a property. Load fills it from the element named recovervalue, not
        /// from a key matching its own name.
        /// </summary>
        public float RecoverAddSpeedValue;

        /// <summary>
        /// Unsigned, so Load's Convert.ToUInt32 throws OverflowException for negative text such as
        /// "-1" instead of storing it.
        /// </summary>
        uint m_uiPlayerAICount = 0;
        public uint PlayerAICount
        {
            get { return m_uiPlayerAICount; }
            set { m_uiPlayerAICount = value; }
        }

        /// <summary>
        /// Filled from simpleplayeraicount with the same unsigned parse as PlayerAICount.
        /// </summary>
        uint m_uiSimplePlayerAICount = 0;
        public uint SimplePlayerAICount
        {
            get { return m_uiSimplePlayerAICount; }
            set { m_uiSimplePlayerAICount = value; }
        }

        /// <summary>
        /// Stored as a raw unsigned number; nothing here maps it to a culture or language name.
        /// </summary>
        uint m_uiLanguage = 0;
        public uint Language
        {
            get { return m_uiLanguage; }
            set { m_uiLanguage = value; }
        }

        /// <summary>
        /// Read from itemspeed as a double with the invariant culture and then narrowed to float.
        /// </summary>
        float m_fItemSpeed = 0;
        public float ItemSpeed
        {
            get { return m_fItemSpeed; }
            set { m_fItemSpeed = value; }
        }

        int m_iItemHP = 0;
        public int ItemHP
        {
            get { return m_iItemHP; }
            set { m_iItemHP = value; }
        }

        /// <summary>
        /// Parsed from gametime with Convert.ToInt32, which uses the current culture rather than
        /// the invariant culture used for the floats.
        /// </summary>
        int m_iGameTime = 0;
        public int GameTime
        {
            get { return m_iGameTime; }
            set { m_iGameTime = value; }
        }

        /// <summary>
        /// Has no initializer but still starts at 0 as the default for an int field. Filled from
        /// tutorialbattletime.
        /// </summary>
        int m_iTutorialBattleTime;
        public int TutorialBattleTime
        {
            get { return m_iTutorialBattleTime; }
            set { m_iTutorialBattleTime = value; }
        }

        /// <summary>
        /// Like every float loaded here, it is parsed as a double and cast to float, so a value
        /// such as 0.1 keeps only float precision.
        /// </summary>
        float m_fProtectTime = 0;
        public float ProtectTime
        {
            get { return m_fProtectTime; }
            set { m_fProtectTime = value; }
        }

        float m_fFlyDistance = 0;
        public float FlyDistance
        {
            get { return m_fFlyDistance; }
            set { m_fFlyDistance = value; }
        }

        float m_fFlyDuration = 0;
        public float FlyDuration
        {
            get { return m_fFlyDuration; }
            set { m_fFlyDuration = value; }
        }

        float m_fAfterFlyDuration = 0;
        public float AfterFlyDuration
        {
            get { return m_fAfterFlyDuration; }
            set { m_fAfterFlyDuration = value; }
        }

        float m_fStiffDuration = 0;
        public float StiffDuration
        {
            get { return m_fStiffDuration; }
            set { m_fStiffDuration = value; }
        }

        int m_iJungleSpeed = 0;
        public int JungleSpeed
        {
            get { return m_iJungleSpeed; }
            set { m_iJungleSpeed = value; }
        }

        /// <summary>
        /// Filled from randomitemstartindex. No range check is made against RandomItemCount or
        /// anything else.
        /// </summary>
        int m_iRandomItemStartIndex = 0;
        public int RandomItemStartIndex
        {
            get { return m_iRandomItemStartIndex; }
            set { m_iRandomItemStartIndex = value; }
        }

        int m_iInitRadius = 0;
        public int InitRadius
        {
            get { return m_iInitRadius; }
            set { m_iInitRadius = value; }
        }

        int m_iDeadRange = 0;
        public int DeadRange
        {
            get { return m_iDeadRange; }
            set { m_iDeadRange = value; }
        }

        int m_iSearchRange = 0;
        public int SearchRange
        {
            get { return m_iSearchRange; }
            set { m_iSearchRange = value; }
        }

        /// <summary>
        /// The XML key for this value is coincount, without "item".
        /// </summary>
        int m_iCoinItemCount = 0;
        public int CoinItemCount
        {
            get { return m_iCoinItemCount; }
            set { m_iCoinItemCount = value; }
        }

        /// <summary>
        /// The XML key is movecoincount.
        /// </summary>
        int m_iMoveCoinItemCount = 0;
        public int MoveCoinItemCount
        {
            get { return m_iMoveCoinItemCount; }
            set { m_iMoveCoinItemCount = value; }
        }

        /// <summary>
        /// The XML key is movecoinspeed and is parsed as an invariant-culture float.
        /// </summary>
        float m_fMoveCoinItemSpeed = 0;
        public float MoveCoinItemSpeed
        {
            get { return m_fMoveCoinItemSpeed; }
            set { m_fMoveCoinItemSpeed = value; }
        }

        int m_iRandomItemCount = 0;
        public int RandomItemCount
        {
            get { return m_iRandomItemCount; }
            set { m_iRandomItemCount = value; }
        }

        /// <summary>
        /// Has no initializer, so it is 0 until searchduration is read.
        /// </summary>
        int m_iSearchDuration;
        public int SearchDuration
        {
            get { return m_iSearchDuration; }
            set { m_iSearchDuration = value; } 
        }

        float m_fAnimSpeedFactor;
        public float AnimSpeedFactor
        {
            get { return m_fAnimSpeedFactor; }
            set { m_fAnimSpeedFactor = value; }
        }

        int m_iAIWarningRange;
        public int AIWarningRange
        {
            get { return m_iAIWarningRange; }
            set { m_iAIWarningRange = value; }
        }

        float m_fAIWarningDuration;
        public float AIWarningDuration
        {
            get { return m_fAIWarningDuration; }
            set { m_fAIWarningDuration = value; }
        }

        float m_fTurnDuration;
        public float TurnDuration
        {
            get { return m_fTurnDuration; }
            set { m_fTurnDuration = value; }
        }

        /// <summary>
        /// No case in Load writes this value, so it changes only through the setter.
        /// </summary>
        float m_fCoinPCoinPickUpTime;
        public float CoinPCoinPickUpTime
        {
            get { return m_fCoinPCoinPickUpTime; }
            set { m_fCoinPCoinPickUpTime = value; }
        }

        /// <summary>
        /// The XML key is controlrange, not controllerrange.
        /// </summary>
        int m_iControllerRange;
        public int ControllerRange
        {
            get { return m_iControllerRange; }
            set { m_iControllerRange = value; }
        }
        /// <summary>
        /// Read from adcoin as an int.
        /// </summary>
        int m_ADCoin;
        public int ADCoin
        {
            get { return m_ADCoin; }
            set { m_ADCoin = value; }
        }

        int m_EverydayADCoinTime;
        public int EverydayADCoinTime
        {
            get { return m_EverydayADCoinTime; }
            set { m_EverydayADCoinTime = value; }
        }

        /// <summary>
        /// Kept as the raw element text. Load does not parse it, so any numeric or time meaning is
        /// left to the reader of the property.
        /// </summary>
        string m_WatchADCoinDuration;
        public string WatchADCoinDuration
        {
            get { return m_WatchADCoinDuration; }
            set { m_WatchADCoinDuration = value; }
        }

        int m_iCountdownFreeCoin;
        public int CountdownFreeCoin
        {
            get { return m_iCountdownFreeCoin; }
            set { m_iCountdownFreeCoin = value; }
        }

        /// <summary>
        /// The three speed-skill values are ints, so text with a decimal point such as "1.5" throws
        /// FormatException instead of being rounded.
        /// </summary>
        int m_iSpeedSkillValue;
        public int SpeedSkillValue
        {
            get { return m_iSpeedSkillValue; }
            set { m_iSpeedSkillValue = value; }
        }

        int m_iSpeedSkillDuration;
        public int SpeedSkillDuration
        {
            get { return m_iSpeedSkillDuration; }
            set { m_iSpeedSkillDuration = value; }
        }

        int m_iSpeedSkillCooldown;
        public int SpeedSkillCooldown
        {
            get { return m_iSpeedSkillCooldown; }
            set { m_iSpeedSkillCooldown = value; }
        }

        /// <summary>
        /// The sound fields hold element text verbatim, including surrounding whitespace. An empty
        /// element stores an empty string, and an absent one leaves null.
        /// </summary>
        string m_Music_BGM;
        public string Music_BGM
        {
            get { return m_Music_BGM; }
            set { m_Music_BGM= value; }
        }

        string m_Music_Drug;
        public string Music_Drug
        {
            get { return m_Music_Drug; }
            set { m_Music_Drug = value; }
        }

        string m_Music_PickItem;
        public string Music_PickItem
        {
            get { return m_Music_PickItem; }
            set { m_Music_PickItem = value; }
        }

        string m_Music_BeAttack;
        public string Music_BeAttack
        {
            get { return m_Music_BeAttack; }
            set { m_Music_BeAttack = value; }
        }

        string m_Music_Bomb;
        public string Music_Bomb
        {
            get { return m_Music_Bomb; }
            set { m_Music_Bomb = value; }
        }

        string m_Music_Warn;
        public string Music_Warn
        {
            get { return m_Music_Warn; }
            set { m_Music_Warn = value; }
        }

        /// <summary>
        /// Music_2Kill through Music_6Kill each come from their own music_nkill element; nothing
        /// here links them to the kill-duration values.
        /// </summary>
        string m_Music_2Kill;
        public string Music_2Kill
        {
            get { return m_Music_2Kill; }
            set { m_Music_2Kill = value; }
        }

        string m_Music_3Kill;
        public string Music_3Kill
        {
            get { return m_Music_3Kill; }
            set { m_Music_3Kill = value; }
        }

        string m_Music_4Kill;
        public string Music_4Kill
        {
            get { return m_Music_4Kill; }
            set { m_Music_4Kill = value; }
        }

        string m_Music_5Kill;
        public string Music_5Kill
        {
            get { return m_Music_5Kill; }
            set { m_Music_5Kill = value; }
        }

        string m_Music_6Kill;
        public string Music_6Kill
        {
            get { return m_Music_6Kill; }
            set { m_Music_6Kill = value; }
        }
        string m_Music_Btn;
        public string Music_Btn
        {
            get { return m_Music_Btn; }
            set { m_Music_Btn = value; }
        }
        /// <summary>
        /// The colour strings are stored as given in winnamecolor and deathnamecolor. No colour
        /// format is checked here.
        /// </summary>
        string m_winNameColor;
        public string  winNameColor
        {
            get { return m_winNameColor; }
            set { m_winNameColor = value; }
        }

        string m_deathNameColor;
        public string deathNameColor
        {
            get { return m_deathNameColor; }
            set { m_deathNameColor = value; }
        }

        /// <summary>
        /// Filled from screenratio as an invariant-culture float.
        /// </summary>
        float m_ScreenRatio;
        public float ScreenRatio
        {
            get { return m_ScreenRatio; }
            set { m_ScreenRatio = value; }
        }
        /// <summary>
        /// The energy and speed values (maxenergyvalue, addspeedconsume, initaddedspeed,
        /// addedspeed) are loaded independently. Load does not check that the consumption and speed
        /// values fit within MaxEnergyValue.
        /// </summary>
        float m_fMaxEnergyValue;
        public float MaxEnergyValue
        {
            get { return m_fMaxEnergyValue; }
            set { m_fMaxEnergyValue = value; }
        }

        float m_fAddSpeedConsume;
        public float AddSpeedConsume
        {
            get { return m_fAddSpeedConsume; }
            set { m_fAddSpeedConsume = value; }
        }

        float m_fInitAddedSpeed;
        public float InitAddedSpeed
        {
            get { return m_fInitAddedSpeed; }
            set { m_fInitAddedSpeed = value; }
        }

        /// <summary>
        /// The backing field name is shortened but the XML key is doublekillduration.
        /// </summary>
        float m_fDKillDuration;
        public float DoubleKillDuration
        {
            get { return m_fDKillDuration; }
            set { m_fDKillDuration = value; }
        }

        float m_fTKillDuration;
        public float TripleKillDuration
        {
            get { return m_fTKillDuration; }
            set { m_fTKillDuration = value; }
        }

        /// <summary>
        /// The property and its XML key are both spelled mutilkillduration. An element spelled
        /// multikillduration matches no case and is ignored.
        /// </summary>
        float m_fMKillDuration;
        public float MutilKillDuration
        {
            get { return m_fMKillDuration; }
            set { m_fMKillDuration = value; }
        }

        float m_fAddedSpeed;
        public float AddedSpeed
        {
            get { return m_fAddedSpeed; }
            set { m_fAddedSpeed = value; }
        }

        /// <summary>
        /// Loaded from the element attackturndurarion. Only that exact spelling, in any letter
        /// case, reaches this property.
        /// </summary>
        float m_fAttackTurnDuration;
        public float AttackTurnDuration
        {
            get { return m_fAttackTurnDuration; }
            set { m_fAttackTurnDuration = value; }
        }

        /// <summary>
        /// The three map icon sizes are read from selfmapiconsize, othermapiconsize and
        /// enemymapiconsize as floats.
        /// </summary>
        float m_fSelfMapIconSize;
        public float SelfMapIconSize
        {
            get { return m_fSelfMapIconSize; }
            set { m_fSelfMapIconSize = value; }
        }

        float m_fOtherMapIconSize;
        public float OtherMapIconSize
        {
            get { return m_fOtherMapIconSize; }
            set { m_fOtherMapIconSize = value; }
        }

        float m_fEnemyMapIconSize;
        public float EnemyMapIconSize
        {
            get { return m_fEnemyMapIconSize; }
            set { m_fEnemyMapIconSize = value; }
        }

        float m_RotatingDistance;
        public float RotatingDistance
        {
            get { return m_RotatingDistance; }
            set { m_RotatingDistance = value; }
        }

        /// <summary>
        /// The drop-gold floats are explicitly initialised to 0.0f and keep that value if their
        /// elements are missing.
        /// </summary>
        float m_DropGoldRatio = 0.0f;
        public float DropGoldRatio
        {
            get { return m_DropGoldRatio; }
            set { m_DropGoldRatio = value; }
        }

        float m_DropGoldRange = 0.0f;
        public float DropGoldRange
        {
            get { return m_DropGoldRange; }
            set { m_DropGoldRange = value; }
        }

        float m_DropGoldSpeed = 0.0f;
        public float DropGoldSpeed
        {
            get { return m_DropGoldSpeed; }
            set { m_DropGoldSpeed = value; }
        }

        float m_DropGoldHigh = 0.0f;
        public float DropGoldHigh
        {
            get { return m_DropGoldHigh; }
            set { m_DropGoldHigh = value; }
        }

        /// <summary>
        /// The only integer among the drop-gold settings. It is parsed with Convert.ToInt32, so
        /// "4.0" throws FormatException even though the other drop-gold values accept decimals.
        /// </summary>
        int m_DropGolddenominator = 0;
        public int DropGolddenominator
        {
            get { return m_DropGolddenominator; }
            set { m_DropGolddenominator = value; }
        }

        float m_DropGoldMinScale = 0.0f;
        public float DropGoldMinScale
        {
            get { return m_DropGoldMinScale; }
            set { m_DropGoldMinScale = value; }
        }

        float m_DropGoldMaxScale = 0.0f;
        public float DropGoldMaxScale
        {
            get { return m_DropGoldMaxScale; }
            set { m_DropGoldMaxScale = value; }
        }

        /// <summary>
        /// Returns false only when the node is null. Any non-null node returns true, even if none
        /// of its children matched a key. A conversion exception stops the loop part way, so
        /// properties assigned from earlier children keep their new values.
        /// </summary>
        public bool Load(XmlNode configNode)
        {
            // Only null is rejected here. An element with no children passes and simply changes
            // nothing.
            if (null == configNode)
            {
                return false;
            }
          
            // Only direct children are visited, so settings nested one level deeper are not read.
            // Comment and text nodes have names such as #comment and #text, match no case, and are
            // skipped.
            foreach (XmlNode node in configNode.ChildNodes)
            {
                // Lowercasing makes the match case-insensitive, so PlayerAICount, playeraicount
                // and PLAYERAICOUNT all reach the first case. Unknown names fall through the
                // switch with no default and are ignored. If a key appears twice, the later
                // element overwrites the earlier one.
                switch (node.Name.ToLower())
                {
                    case "playeraicount":
                        // InnerText joins the text of all descendants. Int32 and UInt32 parsing
                        // allow leading and trailing whitespace, so " 8 " stores 8, but empty text
                        // throws FormatException.
                        PlayerAICount = Convert.ToUInt32(node.InnerText);
                        break;
                    case "simpleplayeraicount":
                        SimplePlayerAICount = Convert.ToUInt32(node.InnerText);
                        break;
                    case "language":
                        Language = Convert.ToUInt32(node.InnerText);
                        break;
                    case "gametime":
                        // For example, <GameTime>180</GameTime> is lowercased to gametime and
                        // stores 180.
                        GameTime = Convert.ToInt32(node.InnerText);
                        break;
                    case "protecttime":
                        ProtectTime = (float)Convert.ToDouble(node.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "flydistance":
                        FlyDistance = (float)Convert.ToDouble(node.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "flyduration":
                        FlyDuration = (float)Convert.ToDouble(node.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "afterflyduration":
                        AfterFlyDuration = (float)Convert.ToDouble(node.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "stiffduration":
                        // The this. qualifier here has the same effect as the bare property
                        // assignments in the other cases.
                        this.StiffDuration = (float)Convert.ToDouble(node.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "turnduration":
                        TurnDuration = (float)Convert.ToDouble(node.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "animspeedfactor":
                        AnimSpeedFactor = (float)Convert.ToDouble(node.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "speedskillvalue":
                        // Integer cases pass no format provider, so they use the current culture's
                        // number rules. Plain digit strings parse the same way under the common
                        // cultures.
                        SpeedSkillValue = Convert.ToInt32( node.InnerText);
                        break;
                    case "speedskillduration":
                        SpeedSkillDuration = Convert.ToInt32(node.InnerText);
                        break;
                    case "speedskillcooldown":
                        SpeedSkillCooldown = Convert.ToInt32(node.InnerText);
                        break;
                    case "junglespeed":
                        JungleSpeed = Convert.ToInt32(node.InnerText);
                        break;
                    case "randomitemstartindex":
                        RandomItemStartIndex = Convert.ToInt32(node.InnerText);
                        break;
                    case "initradius":
                        InitRadius = Convert.ToInt32(node.InnerText);
                        break;
                    case "deadrange":
                        DeadRange = Convert.ToInt32(node.InnerText);
                        break;
                    case "searchrange":
                        SearchRange = Convert.ToInt32(node.InnerText);
                        break;
                    case "searchduration":
                        SearchDuration = Convert.ToInt32(node.InnerText);
                        break;
                    case "aiwarningrange":
                        AIWarningRange = Convert.ToInt32(node.InnerText);
                        break;
                    case "aiwarningduration":
                        AIWarningDuration = (float)Convert.ToDouble(node.InnerText, CultureInfo.InvariantCulture);
                        break;
                    // The key coincount is mapped to CoinItemCount. The case label, not the
                    // property name, sets the expected element name.
                    case "coincount":
                        CoinItemCount = Convert.ToInt32(node.InnerText);
                        break;
                    case "movecoincount":
                        MoveCoinItemCount = Convert.ToInt32(node.InnerText);
                        break;
                    case "movecoinspeed":
                        MoveCoinItemSpeed = (float)Convert.ToDouble(node.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "randomitemcount":
                        RandomItemCount = Convert.ToInt32(node.InnerText);
                        break;
                    // The element controlrange fills ControllerRange.
                    case "controlrange":
                        ControllerRange = Convert.ToInt32(node.InnerText);
                        break;

                    // The drop-gold floats are read here and later in the switch. Case order does
                    // not matter, because each child is matched independently and the document
                    // order decides which assignment comes last.
                    case "dropgoldratio":
                        DropGoldRatio = (float)Convert.ToDouble(node.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "dropgoldrange":
                        DropGoldRange = (float)Convert.ToDouble(node.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "dropgoldspeed":
                        DropGoldSpeed = (float)Convert.ToDouble(node.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "dropgoldhigh":
                        DropGoldHigh = (float)Convert.ToDouble(node.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "itemspeed":
                        ItemSpeed = (float)Convert.ToDouble(node.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "itemhp":
                        ItemHP = Convert.ToInt32(node.InnerText);
                        break;

                    // The string cases copy InnerText unchanged, with no trimming, so these are
                    // the only cases that can never throw on bad text.
                    case "music_bgm":
                        Music_BGM = node.InnerText;
                        break;
                    case "music_drug":
                        Music_Drug = node.InnerText;
                        break;
                    case "music_pickitem":
                        Music_PickItem = node.InnerText;
                        break;
                    case "music_beattack":
                        Music_BeAttack = node.InnerText;
                        break;
                    case "music_bomb":
                        Music_Bomb = node.InnerText;
                        break;
                    case "music_warn":
                        Music_Warn = node.InnerText;
                        break;
                    case "music_2kill":
                        Music_2Kill = node.InnerText;
                        break;
                    case "music_3kill":
                        Music_3Kill= node.InnerText;
                        break;
                    case "music_4kill":
                        Music_4Kill = node.InnerText;
                        break;
                    case "music_5kill":
                        Music_5Kill = node.InnerText;
                        break;
                    case "music_6kill":
                        Music_6Kill= node.InnerText;
                        break;
                    case "music_btn":
                        Music_Btn = node.InnerText;
                        break;

                    // Values that are too large for a float become infinity after the cast from
                    // double instead of throwing.
                    case "screenratio":
                        ScreenRatio = (float)Convert.ToDouble(node.InnerText, CultureInfo.InvariantCulture);
                        break;

                    case "maxenergyvalue":
                        MaxEnergyValue = (float)Convert.ToDouble(node.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "addspeedconsume":
                        AddSpeedConsume = (float)Convert.ToDouble(node.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "initaddedspeed":
                        InitAddedSpeed = (float)Convert.ToDouble(node.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "addedspeed":
                        AddedSpeed = (float)Convert.ToDouble(node.InnerText, CultureInfo.InvariantCulture);
                        break;
                    // The label is attackturndurarion, so the element must carry exactly that name
                    // (in any letter case) to set AttackTurnDuration.
                    case "attackturndurarion":
                        AttackTurnDuration = (float)Convert.ToDouble(node.InnerText, CultureInfo.InvariantCulture);
                        break;
                    // This case writes the public field RecoverAddSpeedValue, not a property.
                    case "recovervalue":
                        RecoverAddSpeedValue = (float)Convert.ToDouble(node.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "mutilkillduration":
                        MutilKillDuration = (float)Convert.ToDouble(node.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "doublekillduration":
                        DoubleKillDuration = (float)Convert.ToDouble(node.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "triplekillduration":
                        TripleKillDuration = (float)Convert.ToDouble(node.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "winnamecolor":
                        // An empty <winNameColor/> stores an empty string here, replacing any
                        // earlier value.
                        winNameColor =node.InnerText;
                        break;
                    case "deathnamecolor":
                        deathNameColor = node.InnerText;
                        break;
                    case "selfmapiconsize":
                        SelfMapIconSize = (float)Convert.ToDouble(node.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "othermapiconsize":
                        OtherMapIconSize = (float)Convert.ToDouble(node.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "enemymapiconsize":
                        EnemyMapIconSize = (float)Convert.ToDouble(node.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "rotatingdistance":
                        RotatingDistance = (float)Convert.ToDouble(node.InnerText, CultureInfo.InvariantCulture);
                        break;
                    // Parsed as an int, unlike the neighbouring drop-gold scale values, which are
                    // read as floats.
                    case "dropgolddenominator":
                        DropGolddenominator = Convert.ToInt32(node.InnerText);
                        break;
                    case "dropgoldminscale":
                        DropGoldMinScale = (float)Convert.ToDouble(node.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "dropgoldmaxscale":
                        DropGoldMaxScale = (float)Convert.ToDouble(node.InnerText, CultureInfo.InvariantCulture);
                        break;
                    // TutorialBattleTime is loaded separately from GameTime. Setting one does not
                    // affect the other.
                    case "tutorialbattletime":
                        TutorialBattleTime = Convert.ToInt32(node.InnerText);
                        break;
                    case "adcoin":
                        ADCoin = Convert.ToInt32(node.InnerText);
                        break;
                    // Read as an int from everydayadcointime.
                    case "everydayadcointime":
                        EverydayADCoinTime = Convert.ToInt32(node.InnerText);
                        break;
                    // The only non-sound, non-colour value that is stored as text without
                    // conversion.
                    case "watchadcoinduration":
                        WatchADCoinDuration = node.InnerText;
                        break;
                    case "countdownfreecoin":
                        CountdownFreeCoin = Convert.ToInt32(node.InnerText);
                        break;
                }
            }
            
            // Reached only after every child converted without an exception. The result says
            // nothing about how many keys were found.
            return true;
        }

    }
}
