/*
 * Static, read-only game identity: name, title, numeric ID and release version.
 */
using Bralefen.Types;
using Bralefen.Util;
using VELLAVEL;
using UnityEngine;

namespace GameSpace
{
    public class GameDefine
    {
        public GameDefine()
        {
        }

        public static readonly string GAME_NAME = "MobileLobby";
        public static readonly string GAME_TITLE = "MobileLobby";
        public static readonly short GAME_ID = 2;
        /// <summary>
        /// Built at type initialization from a country, a development phase and a number.
        /// </summary>
        public static readonly ReleaseVersion RELEASE_VERSION = new ReleaseVersion(CountryId.Korea, ReleaseVersion.PhaseType.Dev1, 8);
    }
}
