/*
 * Declares two COM-visible enumerations that identify languages by number: one for the primary
 * language and one for a regional or script variant. Both are int-backed enums whose hexadecimal
 * values rise by one from zero with no gaps, so a value can be range-checked against the first and
 * last member. The two types are independent, and nothing here links a sub-language to its primary
 * language, so callers must pair them themselves.
 */
namespace TControlsLib
{

using System;
using System.Runtime.InteropServices;
#pragma warning disable CS0108 // Member hides inherited member; missing new keyword

/// <summary>
/// The Guid attribute fixes the enum's identity in the COM type library, and COM clients that look
/// the type up by this GUID stop matching it if it changes.
/// </summary>
[Guid("C2E5A321-A194-11D3-9147-00C04F685342")]
public enum mtPrimaryLanguage
{
	/// <summary>
	/// Zero is the default value of any unassigned field or variable of this enum type, so an unset
	/// language reads as neutral.
	/// </summary>
	mtLangNeutral = 0x0000,
	mtLangArabic = 0x0001,
	mtLangBulgarian = 0x0002,
	mtLangCatalan = 0x0003,
	mtLangChinese = 0x0004,
	mtLangCzech = 0x0005,
	mtLangDanish = 0x0006,
	mtLangGerman = 0x0007,
	mtLangGreek = 0x0008,
	mtLangEnglish = 0x0009,
	mtLangSpanish = 0x000A,
	mtLangFinnish = 0x000B,
	mtLangFrench = 0x000C,
	mtLangHebrew = 0x000D,
	mtLangHungarian = 0x000E,
	mtLangIcelandic = 0x000F,
	mtLangItalian = 0x0010,
	mtLangJapanese = 0x0011,
	mtLangKorean = 0x0012,
	mtLangDutch = 0x0013,
	mtLangNorwegian = 0x0014,
	mtLangPolish = 0x0015,
	mtLangPortuguese = 0x0016,
	mtLangRhaetoRoman = 0x0017,
	mtLangRomanian = 0x0018,
	mtLangRussian = 0x0019,
	mtLangSerboCroatian = 0x001A,
	mtLangSlovakian = 0x001B,
	mtLangAlbanian = 0x001C,
	mtLangSwedish = 0x001D,
	mtLangThai = 0x001E,
	mtLangTurkish = 0x001F,
	mtLangUrdu = 0x0020,
	mtLangIndonesian = 0x0021,
	mtLangUkrainian = 0x0022,
	mtLangByelorussian = 0x0023,
	mtLangSlovenian = 0x0024,
	mtLangEstonian = 0x0025,
	mtLangLatvian = 0x0026,
	mtLangLithuanian = 0x0027,
	mtLangMaori = 0x0028,
	mtLangPersian = 0x0029,
	mtLangVietnamese = 0x002A,
	mtLangLaothian = 0x002B,
	mtLangKampuchean = 0x002C,
	mtLangBasque = 0x002D,
	mtLangSorbian = 0x002E,
	mtLangMacedonian = 0x002F,
	mtLangTsonga = 0x0030,
	mtLangXhosa = 0x0031,
	mtLangZulu = 0x0032,
	mtLangAfrikaans = 0x0033,
	mtLangFaeroese = 0x0034,
	mtLangMaltese = 0x0035,
	/// <summary>
	/// The last member is 0x36. C# still accepts a larger int cast to this enum even though it
	/// names no member, so Enum.IsDefined is needed to reject such values.
	/// </summary>
	mtLangGaelic = 0x0036,
}

/// <summary>
/// This GUID differs from the primary enum's, so COM sees the two as distinct types.
/// </summary>
[Guid("C2E5A322-A194-11D3-9147-00C04F685342")]
public enum mtSubLanguage
{
	/// <summary>
	/// Values 0 to 2 are generic choices not tied to any language, and from 3 onward each value
	/// names one language-region or script pair.
	/// </summary>
	mtSubLangNeutral = 0x0000,
	mtSubLangDefault = 0x0001,
	mtSubLangSysDefault = 0x0002,
	/// <summary>
	/// Numbering runs as one sequence across all languages instead of restarting for each language.
	/// For example, English US is 0x1C and French is 0x3B, so a sub-language value is unique on its
	/// own.
	/// </summary>
	mtSubLangArabicSaudiArabia = 0x0003,
	mtSubLangArabicIraq = 0x0004,
	mtSubLangArabicEgypt = 0x0005,
	mtSubLangArabicLibya = 0x0006,
	mtSubLangArabicAlgeria = 0x0007,
	mtSubLangArabicMorocco = 0x0008,
	mtSubLangArabicTunisia = 0x0009,
	mtSubLangArabicOman = 0x000A,
	mtSubLangArabicYemen = 0x000B,
	mtSubLangArabicSyria = 0x000C,
	mtSubLangArabicJordan = 0x000D,
	mtSubLangArabicLebanon = 0x000E,
	mtSubLangArabicKuwait = 0x000F,
	mtSubLangArabicUAE = 0x0010,
	mtSubLangArabicBahrain = 0x0011,
	mtSubLangArabicQatar = 0x0012,
	mtSubLangChineseTraditional = 0x0013,
	mtSubLangChineseSimplified = 0x0014,
	mtSubLangChineseHongkong = 0x0015,
	mtSubLangChineseSingapore = 0x0016,
	mtSubLangGerman = 0x0017,
	mtSubLangGermanSwiss = 0x0018,
	mtSubLangGermanAustrian = 0x0019,
	mtSubLangGermanLuxembourg = 0x001A,
	mtSubLangGermanLiechtenstein = 0x001B,
	mtSubLangEnglishUS = 0x001C,
	mtSubLangEnglishUK = 0x001D,
	mtSubLangEnglishAUS = 0x001E,
	mtSubLangEnglishCAN = 0x001F,
	mtSubLangEnglishNZ = 0x0020,
	mtSubLangEnglishEire = 0x0021,
	mtSubLangEnglishSouth_Africa = 0x0022,
	mtSubLangEnglishJamaica = 0x0023,
	mtSubLangEnglishCaribbean = 0x0024,
	mtSubLangEnglishBelize = 0x0025,
	mtSubLangEnglishTrinidad = 0x0026,
	mtSubLangSpanish = 0x0027,
	mtSubLangSpanishMexican = 0x0028,
	mtSubLangSpanishModern = 0x0029,
	mtSubLangSpanishGuatemala = 0x002A,
	mtSubLangSpanishCostaRica = 0x002B,
	mtSubLangSpanishPanama = 0x002C,
	mtSubLangSpanishDominicanRepublic = 0x002D,
	mtSubLangSpanishVenezuela = 0x002E,
	mtSubLangSpanishColombia = 0x002F,
	mtSubLangSpanishPeru = 0x0030,
	mtSubLangSpanishArgentina = 0x0031,
	mtSubLangSpanishEcuador = 0x0032,
	mtSubLangSpanishChile = 0x0033,
	mtSubLangSpanishUruguay = 0x0034,
	mtSubLangSpanishParaguay = 0x0035,
	mtSubLangSpanishBolivia = 0x0036,
	mtSubLangSpanishElSalvador = 0x0037,
	mtSubLangSpanishHonduras = 0x0038,
	mtSubLangSpanishNicaragua = 0x0039,
	mtSubLangSpanishPuertoRico = 0x003A,
	mtSubLangFrench = 0x003B,
	mtSubLangFrenchBelgian = 0x003C,
	mtSubLangFrenchCanadian = 0x003D,
	mtSubLangFrenchSwiss = 0x003E,
	mtSubLangFrenchLuxembourg = 0x003F,
	mtSubLangItalian = 0x0040,
	mtSubLangItalianSwiss = 0x0041,
	mtSubLangKorean = 0x0042,
	mtSubLangKoreanJohab = 0x0043,
	mtSubLangDutch = 0x0044,
	mtSubLangDutchBelgian = 0x0045,
	mtSubLangNorwegianBokmal = 0x0046,
	mtSubLangNorwegianNynorsk = 0x0047,
	mtSubLangPortugueseBrazilian = 0x0048,
	mtSubLangPortuguese = 0x0049,
	mtSubLangRomanian = 0x004A,
	mtSubLangRomanianMoldavia = 0x004B,
	mtSubLangRussian = 0x004C,
	mtSubLangRussianMoldavia = 0x004D,
	mtSubLangSerbianLatin = 0x004E,
	mtSubLangSerbianCyrillic = 0x004F,
	mtSubLangSwedish = 0x0050,
	mtSubLangSwedishFinland = 0x0051,
	mtSubLangGaelicIreland = 0x0052,
	mtSubLangGaelicWales = 0x0053,
	/// <summary>
	/// This is the highest value, 0x54, and any number above it names no member.
	/// </summary>
	mtSubLangGaelicScotland = 0x0054,
}
}
