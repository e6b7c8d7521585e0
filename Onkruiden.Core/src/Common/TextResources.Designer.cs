#pragma warning disable 1591

namespace Onkruiden.Core.Common {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class TextResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal TextResources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Onkruiden.Core.Common.TextResources", global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(TextResources)).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string BtnAfsluiten {
            get {
                return ResourceManager.GetString("BtnAfsluiten", resourceCulture);
            }
        }

        internal static string BtnCancel {
            get {
                return ResourceManager.GetString("BtnCancel", resourceCulture);
            }
        }

        internal static string BtnHerstellen {
            get {
                return ResourceManager.GetString("BtnHerstellen", resourceCulture);
            }
        }

        internal static string BtnLogin {
            get {
                return ResourceManager.GetString("BtnLogin", resourceCulture);
            }
        }

        internal static string BtnLogout {
            get {
                return ResourceManager.GetString("BtnLogout", resourceCulture);
            }
        }

        internal static string BtnMaakFavoriet {
            get {
                return ResourceManager.GetString("BtnMaakFavoriet", resourceCulture);
            }
        }

        internal static string BtnOk {
            get {
                return ResourceManager.GetString("BtnOk", resourceCulture);
            }
        }

        internal static string BtnOpnieuw {
            get {
                return ResourceManager.GetString("BtnOpnieuw", resourceCulture);
            }
        }

        internal static string BtnSave {
            get {
                return ResourceManager.GetString("BtnSave", resourceCulture);
            }
        }

        internal static string BtnStartQuiz {
            get {
                return ResourceManager.GetString("BtnStartQuiz", resourceCulture);
            }
        }

        internal static string BtnVerwijderFavoriet {
            get {
                return ResourceManager.GetString("BtnVerwijderFavoriet", resourceCulture);
            }
        }

        internal static string DomJnJa {
            get {
                return ResourceManager.GetString("DomJnJa", resourceCulture);
            }
        }

        internal static string DomJnNee {
            get {
                return ResourceManager.GetString("DomJnNee", resourceCulture);
            }
        }

        internal static string LblAfsluitConfirm {
            get {
                return ResourceManager.GetString("LblAfsluitConfirm", resourceCulture);
            }
        }

        internal static string LblAfsluiten {
            get {
                return ResourceManager.GetString("LblAfsluiten", resourceCulture);
            }
        }

        internal static string LblAlle {
            get {
                return ResourceManager.GetString("LblAlle", resourceCulture);
            }
        }

        internal static string LblAlleAfbeeldingen {
            get {
                return ResourceManager.GetString("LblAlleAfbeeldingen", resourceCulture);
            }
        }

        internal static string LblAlleOnkruiden {
            get {
                return ResourceManager.GetString("LblAlleOnkruiden", resourceCulture);
            }
        }

        internal static string LblAmountPlayed {
            get {
                return ResourceManager.GetString("LblAmountPlayed", resourceCulture);
            }
        }

        internal static string LblBreedbladig {
            get {
                return ResourceManager.GetString("LblBreedbladig", resourceCulture);
            }
        }

        internal static string LblDetails {
            get {
                return ResourceManager.GetString("LblDetails", resourceCulture);
            }
        }

        internal static string LblFilterGroeistadium {
            get {
                return ResourceManager.GetString("LblFilterGroeistadium", resourceCulture);
            }
        }

        internal static string LblFilterOnkruidgroep {
            get {
                return ResourceManager.GetString("LblFilterOnkruidgroep", resourceCulture);
            }
        }

        internal static string LblGeenAfbeeldingen {
            get {
                return ResourceManager.GetString("LblGeenAfbeeldingen", resourceCulture);
            }
        }

        internal static string LblGeenOnkruiden {
            get {
                return ResourceManager.GetString("LblGeenOnkruiden", resourceCulture);
            }
        }

        internal static string LblGefeliciteerd {
            get {
                return ResourceManager.GetString("LblGefeliciteerd", resourceCulture);
            }
        }

        internal static string LblGemiddeldeScore {
            get {
                return ResourceManager.GetString("LblGemiddeldeScore", resourceCulture);
            }
        }

        internal static string LblGewassen {
            get {
                return ResourceManager.GetString("LblGewassen", resourceCulture);
            }
        }

        internal static string LblGrassen {
            get {
                return ResourceManager.GetString("LblGrassen", resourceCulture);
            }
        }

        internal static string LblHelaas {
            get {
                return ResourceManager.GetString("LblHelaas", resourceCulture);
            }
        }

        internal static string LblHerkenning {
            get {
                return ResourceManager.GetString("LblHerkenning", resourceCulture);
            }
        }

        internal static string LblHighscore {
            get {
                return ResourceManager.GetString("LblHighscore", resourceCulture);
            }
        }

        internal static string LblInformatie {
            get {
                return ResourceManager.GetString("LblInformatie", resourceCulture);
            }
        }

        internal static string LblKiemplant {
            get {
                return ResourceManager.GetString("LblKiemplant", resourceCulture);
            }
        }

        internal static string LblMelding {
            get {
                return ResourceManager.GetString("LblMelding", resourceCulture);
            }
        }

        internal static string LblMenuFavorieten {
            get {
                return ResourceManager.GetString("LblMenuFavorieten", resourceCulture);
            }
        }

        internal static string LblMenuFotos {
            get {
                return ResourceManager.GetString("LblMenuFotos", resourceCulture);
            }
        }

        internal static string LblMenuInformatie {
            get {
                return ResourceManager.GetString("LblMenuInformatie", resourceCulture);
            }
        }

        internal static string LblMenuOnkruiden {
            get {
                return ResourceManager.GetString("LblMenuOnkruiden", resourceCulture);
            }
        }

        internal static string LblMenuQuiz {
            get {
                return ResourceManager.GetString("LblMenuQuiz", resourceCulture);
            }
        }

        internal static string LblNaam {
            get {
                return ResourceManager.GetString("LblNaam", resourceCulture);
            }
        }

        internal static string LblNone {
            get {
                return ResourceManager.GetString("LblNone", resourceCulture);
            }
        }

        internal static string LblQuizInfo {
            get {
                return ResourceManager.GetString("LblQuizInfo", resourceCulture);
            }
        }

        internal static string LblResultaat {
            get {
                return ResourceManager.GetString("LblResultaat", resourceCulture);
            }
        }

        internal static string LblSearchPlaceHolder {
            get {
                return ResourceManager.GetString("LblSearchPlaceHolder", resourceCulture);
            }
        }

        internal static string LblSelectie {
            get {
                return ResourceManager.GetString("LblSelectie", resourceCulture);
            }
        }

        internal static string LblSound {
            get {
                return ResourceManager.GetString("LblSound", resourceCulture);
            }
        }

        internal static string LblVolwassen {
            get {
                return ResourceManager.GetString("LblVolwassen", resourceCulture);
            }
        }

        internal static string LblZoeken {
            get {
                return ResourceManager.GetString("LblZoeken", resourceCulture);
            }
        }

        internal static string MenuAccount {
            get {
                return ResourceManager.GetString("MenuAccount", resourceCulture);
            }
        }

        internal static string MsgResultaat {
            get {
                return ResourceManager.GetString("MsgResultaat", resourceCulture);
            }
        }

        internal static string TtlApp {
            get {
                return ResourceManager.GetString("TtlApp", resourceCulture);
            }
        }

        internal static string TtlError {
            get {
                return ResourceManager.GetString("TtlError", resourceCulture);
            }
        }

        internal static string TtlMenu {
            get {
                return ResourceManager.GetString("TtlMenu", resourceCulture);
            }
        }

        internal static string TtlSelectie {
            get {
                return ResourceManager.GetString("TtlSelectie", resourceCulture);
            }
        }
    }
}

#pragma warning restore 1591
