/*
 * Supplies the game's fixed interface strings in fifteen languages from one MonoBehaviour that
 * sits in the scene. Callers reach the component through the static getInstance property, which
 * finds it once and caches it. They then call GetText with a TextCode that names the message and a
 * DataMaster.LanguageType that names the language. GetText picks the message with an outer switch
 * and the translation with an inner switch, and returns a string literal written in the code. No
 * table is loaded, and the only shared state is the cached instance. A language value without its
 * own case gets the English wording, and a code value outside the enum gets an empty string.
 */
using UnityEngine;

/// <summary>
/// The component declares no serialized fields, and GetText reads no instance state. For
/// getInstance to return anything, one TextMaster must still be attached to an active GameObject in
/// a loaded scene. Every translation lives in GetText, so adding a language means adding a case to
/// each of the inner switches.
/// </summary>
public class TextMaster : MonoBehaviour
{
    /// <summary>
    /// Static cache behind getInstance, shared by every caller in every scene. It starts out null
    /// and is filled on the first access that finds a component. Nothing here clears it when a
    /// scene unloads, so the getter depends on Unity's null check to notice that the cached
    /// component has been destroyed.
    /// </summary>
    static TextMaster instance;

    /// <summary>
    /// Lazy accessor: it returns the cached component when there is one and otherwise searches the
    /// scene. It can return null when no active TextMaster exists yet, for example when it is
    /// called before the owning scene has loaded, so callers should not assume a value. A null
    /// result is not cached as a miss, so the next access searches again. If several TextMaster
    /// components are active, this code does not decide which one the search returns.
    /// </summary>
    public static TextMaster getInstance
    {
        get
        {
            // Unity overloads == for UnityEngine.Object. The test is therefore true both when the
            // field was never set and when the cached component has been destroyed. In that second
            // case the getter searches again instead of handing out a reference to a dead object.
            if (instance == null)
                instance = FindObjectOfType(typeof(TextMaster)) as TextMaster;
            return instance;
        }
    }

    /// <summary>
    /// Keys for GetText, one per message. Each member has an implicit integer value that counts up
    /// from 0 in declaration order, so NewModeOpen is 0 and RewardStep, the 44th member, is 43.
    /// Inserting or reordering members shifts every later number. Any place that stores a TextCode
    /// as its number would then resolve to a different message. Appending at the end keeps the
    /// existing values unchanged.
    /// </summary>
    public enum TextCode
    {
        NewModeOpen,
        ReviewPopupTitle,
        ReviewPopupText,
        Restore,
        RemoveAds,
        NetworkError,
        PurchaseRestored,
        ChallengeNewRecord,
        LoadData,
        Later,
        RateNow,
        MissionFailed,
        Quit,
        LoadSuccess,
        SaveSuccess,
        WelcomeBonus,
        QuitNow,
        WarningDeleteData,
        WarningSave,
        SaveTime,
        RankMode,
        TargetScore,
        NewChapterOpen,
        Next,
        NowLoading,
        Play,
        TitleText,
        ItemHammer,
        ItemRainbow,
        ItemColorLight,
        ItemBomb,
        ItemHammerText,
        ItemRainbowText,
        ItemColorLightText,
        ItemBombText,
        SelectItem,
        SelectBreakBall,
        SelectReplaceBall,
        NoConnectBall,
        NewItem,
        ConnectMore,
        LanguageSelect,
        Language,
        RewardStep,

    }

    /// <summary>
    /// Maps a message key and a language to display text through two nested switches; there is no
    /// dictionary and nothing is cached. Example: GetText(TextCode.RemoveAds,
    /// DataMaster.LanguageType.Japanese) enters the RemoveAds case, then that case's Japanese
    /// branch, and returns "広告削除". The method reads no fields, so it gives the same result
    /// whichever TextMaster instance it is called on. The result is never null: it is a
    /// translation, the English fallback, or string.Empty.
    /// </summary>
    public string GetText(TextCode code, DataMaster.LanguageType lang)
    {
        // Writes a log line on every call, before the lookup. The concatenation formats the enum
        // by its member name and allocates a new string each time. A caller that fetches text
        // every frame therefore logs and allocates every frame.
        Debug.Log("默认语言" + lang);
        // Outer dispatch on the message key. Every named TextCode member has its own case below,
        // so the outer default is reached only by an integer cast to TextCode that matches no
        // member.
        switch(code)
        {
            // Message for a newly unlocked mode. The English branch and the inner default hold the
            // same sentence, so a change to the English wording has to be made in both places to
            // stay consistent. Example: LanguageType.Korean returns the Korean sentence in the
            // next branch but one.
            case TextCode.NewModeOpen:
                {
                    switch(lang)
                    {
                        case DataMaster.LanguageType.English:
                            return "Congratulation. A new mode is available";
                        case DataMaster.LanguageType.Korean:
                            return "축하합니다. 새로운 모드가 오픈되었습니다";
                        case DataMaster.LanguageType.ChineseSm:
                            return "恭喜！您已解锁新的游戏模式";
                        case DataMaster.LanguageType.ChineseTr:
                            return "恭喜！您已解鎖新的遊戲模式";
                        case DataMaster.LanguageType.Japanese:
                            return "おめでとうございます新しいモードがオープンになりました";
                        case DataMaster.LanguageType.Spanish:
                            return "¡Felicitaciones! Un nuevo modo está disponible";
                        case DataMaster.LanguageType.Portuguese:
                            return "Parabéns! Um novo modo de jogo está disponível";
                        case DataMaster.LanguageType.Russian:
                            return "Поздравляем! Вы открыли новый режим игры";
                        case DataMaster.LanguageType.Italian:
                            return "Congratulazioni! E' disponibile una nuova modalità";
                        case DataMaster.LanguageType.German:
                            return "Herzlichen Glückwunsch. Ein neuer Modus ist jetzt verfügbar";
                        case DataMaster.LanguageType.French:
                            return "Félicitations! Vous avez débloqué un nouveau mode";
                        case DataMaster.LanguageType.Indonesian:
                            return "Selamat. Mode baru telah tersedia";
                        case DataMaster.LanguageType.Thai:
                            return "ยินดีด้วย คุณสามารถเล่นโหมดใหม่ได้แล้ว";
                        case DataMaster.LanguageType.Arabic:
                            return "تهانينا. وضع جديد موجود";
                        case DataMaster.LanguageType.Vietnamese:
                            return "Chúc mừng. Một chế độ mới được mở";
                        // Inner fallback: any LanguageType value that has no case above, including
                        // a value added to that enum later, gets the English text. The same
                        // English-default pattern is repeated in every message below.
                        default:
                            return "Congratulation. A new mode is available";
                    }
                    break;
                }
            // Title line of the review prompt. The English and default strings contain a space
            // before the question mark, and that space is part of the returned value. Each other
            // language has its own wording, with the punctuation used in that text.
            case TextCode.ReviewPopupTitle:
                {
                    switch (lang)
                    {
                        case DataMaster.LanguageType.English:
                            return "Do you like our game ?";
                        case DataMaster.LanguageType.Korean:
                            return "우리 게임이 마음에 드시나요?";
                        case DataMaster.LanguageType.ChineseSm:
                            return "您喜欢这款游戏吗？";
                        case DataMaster.LanguageType.ChineseTr:
                            return "您喜歡這款遊戲嗎？";
                        case DataMaster.LanguageType.Japanese:
                            return "このゲームが気に入りましたか？";
                        case DataMaster.LanguageType.Spanish:
                            return "¿Te gusta nuestro juego?";
                        case DataMaster.LanguageType.Portuguese:
                            return "Você curte o nosso game?";
                        case DataMaster.LanguageType.Russian:
                            return "Вам понравилась игра?";
                        case DataMaster.LanguageType.Italian:
                            return "Ti piace questo gioco?";
                        case DataMaster.LanguageType.German:
                            return "Gefällt Dir unser Spiel?";
                        case DataMaster.LanguageType.French:
                            return "Aimez-vous le jeu?";
                        case DataMaster.LanguageType.Indonesian:
                            return "Apakah Anda suka permainan kami?";
                        case DataMaster.LanguageType.Thai:
                            return "คุณชอบเกมของเราไหม?";
                        case DataMaster.LanguageType.Arabic:
                            return "هل تعجبك لعبتنا؟";
                        case DataMaster.LanguageType.Vietnamese:
                            return "Bạn thích trò chơi của chúng tôi?";
                        default:
                            return "Do you like our game ?";
                    }
                    break;
                }
            // Body text of the review prompt. Every inner branch, including the default, ends in
            // return, so control can never reach the end of this block. That is what C# requires
            // before the next case label, even though no statement follows the inner switch here.
            case TextCode.ReviewPopupText:
                {
                    switch (lang)
                    {
                        case DataMaster.LanguageType.English:
                            return "Would you like to rate & review game now ?";
                        case DataMaster.LanguageType.Korean:
                            return "이 게임을 지금 평가하고, 리뷰를 남기시겠습니까?";
                        case DataMaster.LanguageType.ChineseSm:
                            return "您愿意为本游戏打分并评论吗？";
                        case DataMaster.LanguageType.ChineseTr:
                            return "您願意為本遊戲打分并評論嗎？";
                        case DataMaster.LanguageType.Japanese:
                            return "このゲームを評価してレビューを残しますか？";
                        case DataMaster.LanguageType.Spanish:
                            return "¿Te gustaría valorar el juego y escribir una reseña ahora?";
                        case DataMaster.LanguageType.Portuguese:
                            return "Você gostaria de avaliar e escrever seus comentários sobre o game agora?";
                        case DataMaster.LanguageType.Russian:
                            return "Хотите оценить игру или оставить о ней отзыв?";
                        case DataMaster.LanguageType.Italian:
                            return "Ti piacerebbe valutare e recensire questo gioco adesso?";
                        case DataMaster.LanguageType.German:
                            return "Möchtest Du das Spiel jetzt bewerten?";
                        case DataMaster.LanguageType.French:
                            return "Voulez-vous le noter et laisser une appréciation?";
                        case DataMaster.LanguageType.Indonesian:
                            return "Mau menilai dan review permainan kami sekarang?";
                        case DataMaster.LanguageType.Thai:
                            return "คุณจะช่วยประเมินและวิจารณ์เกมของเราหน่อยได้ไหม?";
                        case DataMaster.LanguageType.Arabic:
                            return "هل تود التقييم وكتابة تعليق الآن؟";
                        case DataMaster.LanguageType.Vietnamese:
                            return "Bạn có muốn đánh giá và review trò chơi bây giờ?";
                        default:
                            return "Would you like to rate & review game now ?";
                    }
                }
			// Label for restoring earlier purchases. The wordings differ in length: the Portuguese
			// and Italian strings are a single word, while the Spanish and French strings spell
			// out restoring the purchase. A layout that must fit every language should be checked
			// against the longest of them, not against the English "Restore".
			case TextCode.Restore:
				{
					switch (lang)
					{
					case DataMaster.LanguageType.English:
						return "Restore";
					case DataMaster.LanguageType.Korean:
						return "구매복원";
					case DataMaster.LanguageType.ChineseSm:
						return "恢复购买";
					case DataMaster.LanguageType.ChineseTr:
						return "恢復後買";
					case DataMaster.LanguageType.Japanese:
						return "購入復元";
					case DataMaster.LanguageType.Spanish:
						return "Restaurar compra";
					case DataMaster.LanguageType.Portuguese:
						return "Restaurar";
					case DataMaster.LanguageType.Russian:
						return "Восстановить аккаунт";
					case DataMaster.LanguageType.Italian:
						return "Ripristina";
					case DataMaster.LanguageType.German:
						return "Zurücksetzten";
					case DataMaster.LanguageType.French:
						return "Restaurer les achats";
					case DataMaster.LanguageType.Indonesian:
						return "Restorasi";
					case DataMaster.LanguageType.Thai:
						return "กู้คืนการซื้อ";
					case DataMaster.LanguageType.Arabic:
						return "استعادة";
					case DataMaster.LanguageType.Vietnamese:
						return "Khôi phục mua hàng";
					default:
						return "Restore";
					}
					break;
				}
			// Label for the ad-removal purchase. Every language returns its own phrase, and the
			// default matches the English branch. Example: LanguageType.German reaches the German
			// branch and returns "Werbung entfernen".
			case TextCode.RemoveAds:
				{
					switch (lang)
					{
					case DataMaster.LanguageType.English:
						return "Remove Ads";
					case DataMaster.LanguageType.Korean:
						return "광고제거";
					case DataMaster.LanguageType.ChineseSm:
						return "清除广告";
					case DataMaster.LanguageType.ChineseTr:
						return "清除廣告";
					case DataMaster.LanguageType.Japanese:
						return "広告削除";
					case DataMaster.LanguageType.Spanish:
						return "Eliminar anuncios";
					case DataMaster.LanguageType.Portuguese:
						return "Remover Ads";
					case DataMaster.LanguageType.Russian:
						return "Не показывать рекламу";
					case DataMaster.LanguageType.Italian:
						return "Elimina pubblicità";
					case DataMaster.LanguageType.German:
						return "Werbung entfernen";
					case DataMaster.LanguageType.French:
						return "Retirer les publicités";
					case DataMaster.LanguageType.Indonesian:
						return "Hilangkan iklan";
					case DataMaster.LanguageType.Thai:
						return "เอาโฆษณาออก";
					case DataMaster.LanguageType.Arabic:
						return "إزالة الإعلانات";
					case DataMaster.LanguageType.Vietnamese:
						return "Loại bỏ các quảng cáo";
					default:
						return "Remove Ads";
					}
					break;
				}
			// Message shown when there is no network connection. The string is returned as a fixed
			// literal; GetText has no parameter for a reason or an error code, so any detail about
			// the failure has to be added by the caller.
			case TextCode.NetworkError:
				{
					switch (lang)
					{
					case DataMaster.LanguageType.English:
						return "Internet not available";
					case DataMaster.LanguageType.Korean:
						return "네트워크에 연결되지 않았습니다";
					case DataMaster.LanguageType.ChineseSm:
						return "尚未连接网络";
					case DataMaster.LanguageType.ChineseTr:
						return "尚未連接網絡";
					case DataMaster.LanguageType.Japanese:
						return "ネットワークに接続されていません";
					case DataMaster.LanguageType.Spanish:
						return "Internet no disponible";
					case DataMaster.LanguageType.Portuguese:
						return "Internet indisponível";
					case DataMaster.LanguageType.Russian:
						return "Не удалось подключиться к сети";
					case DataMaster.LanguageType.Italian:
						return "Connessione internet non disponibile";
					case DataMaster.LanguageType.German:
						return "Kein Internetzugang";
					case DataMaster.LanguageType.French:
						return "Aucune connexion internet";
					case DataMaster.LanguageType.Indonesian:
						return "Internet tidak tersedia";
					case DataMaster.LanguageType.Thai:
						return "ไม่สามารถเชื่อมต่ออินเตอร์เน็ต";
					case DataMaster.LanguageType.Arabic:
						return "لا يوجد انترنت";
					case DataMaster.LanguageType.Vietnamese:
						return "Internet không khả dụng";
					default:
						return "Internet not available";
					}
					break;
				}
			// Confirmation that purchases were restored. The English and default strings carry the
			// same wording, so changing one without the other makes the fallback language read
			// differently from English.
			case TextCode.PurchaseRestored:
				{
					switch (lang)
					{
					case DataMaster.LanguageType.English:
						return "Your purchased has been restored!";
					case DataMaster.LanguageType.Korean:
						return "구매가 복구 되었습니다!";
					case DataMaster.LanguageType.ChineseSm:
						return "恢复购买成功";
					case DataMaster.LanguageType.ChineseTr:
						return "恢復購買成功";
					case DataMaster.LanguageType.Japanese:
						return "購入が復元されました！";
					case DataMaster.LanguageType.Spanish:
						return "¡Tu compra ha sido restaurada!";
					case DataMaster.LanguageType.Portuguese:
						return "Sua compra foi restaurada!";
					case DataMaster.LanguageType.Russian:
						return "Ваш аккаунт был восстановлен";
					case DataMaster.LanguageType.Italian:
						return "I tuoi acquisti sono stati ripristinati";
					case DataMaster.LanguageType.German:
						return "Deine Einkäufe wurden wiederhergestellt!";
					case DataMaster.LanguageType.French:
						return "Votre achat a été restauré!";
					case DataMaster.LanguageType.Indonesian:
						return "Pembelian telah direstorasi";
					case DataMaster.LanguageType.Thai:
						return "การซื้อของคุณได้ถูกกู้คืนแล้ว!";
					case DataMaster.LanguageType.Arabic:
						return "تم استعادة مشترياتك!";
					case DataMaster.LanguageType.Vietnamese:
						return "Mua hàng của bạn đã được khôi phục!";
					default:
						return "Your purchased has been restored!";
					}
					break;
				}
			// Prompt to beat a record. The text contains no number: GetText takes no value to
			// insert, so any score shown with it must be combined by the caller.
			case TextCode.ChallengeNewRecord:
				{
					switch (lang)
					{
					case DataMaster.LanguageType.English:
						return "Challenge New record!";
					case DataMaster.LanguageType.Korean:
						return "새로운 기록에 도전해 보세요!";
					case DataMaster.LanguageType.ChineseSm:
						return "挑战新的记录吧！";
					case DataMaster.LanguageType.ChineseTr:
						return "挑戰新的記錄吧！";
					case DataMaster.LanguageType.Japanese:
						return "新しい記録に挑戦してみましょう！";
					case DataMaster.LanguageType.Spanish:
						return "¡Desafía un nuevo récord!";
					case DataMaster.LanguageType.Portuguese:
						return "Novo recorde!";
					case DataMaster.LanguageType.Russian:
						return "Установите новый рекорд!";
					case DataMaster.LanguageType.Italian:
						return "Sfida il nuovo record!";
					case DataMaster.LanguageType.German:
						return "Brich den neuen Rekord!";
					case DataMaster.LanguageType.French:
						return "Tentez de battre le record!";
					case DataMaster.LanguageType.Indonesian:
						return "Cobalah mencapai rekor baru!";
					case DataMaster.LanguageType.Thai:
						return "ลองสร้างสถิติใหม่ดูสิ!";
					case DataMaster.LanguageType.Arabic:
						return "تحدي رقم قياسي جديد!";
					case DataMaster.LanguageType.Vietnamese:
						return "Thách thức kỉ lục mới!";
					default:
						return "Challenge New record!";
					}
					break;
				}
			// Question asking whether to load saved data. It is a single line of text, and the
			// answer choices are not part of it. Each language ends with the question mark used in
			// that text, including the full-width form in the Chinese and Japanese branches.
			case TextCode.LoadData:
				{
					switch (lang)
					{
					case DataMaster.LanguageType.English:
						return "Do you want to load the data?";
					case DataMaster.LanguageType.Korean:
						return "저장된 데이터를 불러오겠습니까?";
					case DataMaster.LanguageType.ChineseSm:
						return "要载入保存的数据吗？";
					case DataMaster.LanguageType.ChineseTr:
						return "要載入保存的數據嗎？";
					case DataMaster.LanguageType.Japanese:
						return "保存済みのデータを再開しますか？";
					case DataMaster.LanguageType.Spanish:
						return "¿Deseas cargar los datos guardados?";
					case DataMaster.LanguageType.Portuguese:
						return "Você quer carregar os dados?";
					case DataMaster.LanguageType.Russian:
						return "Загрузить сохраненные данные?";
					case DataMaster.LanguageType.Italian:
						return "Vuoi caricare i dati salvati?";
					case DataMaster.LanguageType.German:
						return "Möchtest Du die Spieldaten laden?";
					case DataMaster.LanguageType.French:
						return "Voulez-vous charger les données sauvegardées?";
					case DataMaster.LanguageType.Indonesian:
						return "Apakah Anda ingin mengunduh data yang tersimpan?";
					case DataMaster.LanguageType.Thai:
						return "คุณต้องการเรียกข้อมูลที่บันทึกไว้หรือไม่?";
					case DataMaster.LanguageType.Arabic:
						return "هل تريد أن تحمل البيانات؟";
					case DataMaster.LanguageType.Vietnamese:
						return "Bạn có muốn tải dữ liệu?";
					default:
						return "Do you want to load the data?";
					}
					break;
				}
			// Short button-style label. Example: LanguageType.German returns "Später", and a
			// LanguageType value with no branch falls through to the default, which returns
			// "Later".
			case TextCode.Later:
				{
					switch (lang)
					{
					case DataMaster.LanguageType.English:
						return "Later";
					case DataMaster.LanguageType.Korean:
						return "나중에요";
					case DataMaster.LanguageType.ChineseSm:
						return "以后再说";
					case DataMaster.LanguageType.ChineseTr:
						return "以後再說";
					case DataMaster.LanguageType.Japanese:
						return "後にします";
					case DataMaster.LanguageType.Spanish:
						return "Más tarde";
					case DataMaster.LanguageType.Portuguese:
						return "Depois";
					case DataMaster.LanguageType.Russian:
						return "Не сейчас";
					case DataMaster.LanguageType.Italian:
						return "Più tardi";
					case DataMaster.LanguageType.German:
						return "Später";
					case DataMaster.LanguageType.French:
						return "Plus tard";
					case DataMaster.LanguageType.Indonesian:
						return "Nanti";
					case DataMaster.LanguageType.Thai:
						return "ไว้ทีหลัง";
					case DataMaster.LanguageType.Arabic:
						return "لاحقاً";
					case DataMaster.LanguageType.Vietnamese:
						return "Một lát mữa";
					default:
						return "Later";
					}
					break;
				}
			// Label that pairs in wording with the review prompt above. Several translations are
			// not literal, for example the Spanish and French branches say only "right now". A
			// maintainer comparing languages should therefore not expect the same sentence
			// structure in each.
			case TextCode.RateNow:
				{
					switch (lang)
					{
					case DataMaster.LanguageType.English:
						return "Rate now";
					case DataMaster.LanguageType.Korean:
						return "지금 할께요";
					case DataMaster.LanguageType.ChineseSm:
						return "立即评价";
					case DataMaster.LanguageType.ChineseTr:
						return "立即評價";
					case DataMaster.LanguageType.Japanese:
						return "今評価します";
					case DataMaster.LanguageType.Spanish:
						return "Ahora mismo";
					case DataMaster.LanguageType.Portuguese:
						return "Avalie agora";
					case DataMaster.LanguageType.Russian:
						return "Почему бы и нет";
					case DataMaster.LanguageType.Italian:
						return "Recensisci ora";
					case DataMaster.LanguageType.German:
						return "Jetzt bewerten";
					case DataMaster.LanguageType.French:
						return "Maintenant";
					case DataMaster.LanguageType.Indonesian:
						return "Sekarang";
					case DataMaster.LanguageType.Thai:
						return "ประเมินตอนนี้เลย";
					case DataMaster.LanguageType.Arabic:
						return "قم بالتقييم الآن";
					case DataMaster.LanguageType.Vietnamese:
						return "Làm ngay bây giờ nào";
					default:
						return "Rate now";
					}
					break;
				}
			// Message for a failed mission. The ChineseSm and ChineseTr branches return
			// character-for-character the same string, so editing one branch leaves the other
			// unchanged unless both are edited.
			case TextCode.MissionFailed:
				{
					switch (lang)
					{
					case DataMaster.LanguageType.English:
						return "Mission failed";
					case DataMaster.LanguageType.Korean:
						return "미션 실패";
					case DataMaster.LanguageType.ChineseSm:
						return "任务失败";
					case DataMaster.LanguageType.ChineseTr:
						return "任务失败";
					case DataMaster.LanguageType.Japanese:
						return "ミッション失敗";
					case DataMaster.LanguageType.Spanish:
						return "Misión fallida";
					case DataMaster.LanguageType.Portuguese:
						return "Missão fracassada";
					case DataMaster.LanguageType.Russian:
						return "Миссия провалена";
					case DataMaster.LanguageType.Italian:
						return "Missiona fallita";
					case DataMaster.LanguageType.German:
						return "Mission fegeschlagen";
					case DataMaster.LanguageType.French:
						return "Echec de mission";
					case DataMaster.LanguageType.Indonesian:
						return "Misi gagal";
					case DataMaster.LanguageType.Thai:
						return "เสียใจด้วย ภารกิจล้มเหลว";
					case DataMaster.LanguageType.Arabic:
						return "فشلت المهمة";
					case DataMaster.LanguageType.Vietnamese:
						return "Nhiệm vụ thất bại";
					default:
						return "Mission failed";
					}
					break;
				}
			// Quit confirmation. The German string ends with a trailing space that is part of the
			// returned value. The Japanese string is identical to the Japanese text returned for
			// QuitNow, so in Japanese the two codes read the same.
			case TextCode.Quit:
				{
					switch (lang)
					{
					case DataMaster.LanguageType.English:
						return "Are you sure want to quit?";
					case DataMaster.LanguageType.Korean:
						return "게임을 종료하시겠습니까?";
					case DataMaster.LanguageType.ChineseSm:
						return "您打算结束游戏吗？";
					case DataMaster.LanguageType.ChineseTr:
						return "您打算結束遊戲嗎？";
					case DataMaster.LanguageType.Japanese:
						return "ゲームを終了しますか？";
					case DataMaster.LanguageType.Spanish:
						return "¿Seguro que deseas terminar el juego?";
					case DataMaster.LanguageType.Portuguese:
						return "Tem certeza que deseja sair?";
					case DataMaster.LanguageType.Russian:
						return "Выйти из игры?";
					case DataMaster.LanguageType.Italian:
						return "Sei sicuro di voler uscire?";
					case DataMaster.LanguageType.German:
						return "Bist Du sicher, dass Du das Spiel verlassen möchtest? ";
					case DataMaster.LanguageType.French:
						return "Voulez-vous vraiment quitter le jeu?";
					case DataMaster.LanguageType.Indonesian:
						return "Apakah Anda yakin untuk keluar?";
					case DataMaster.LanguageType.Thai:
						return "คุณแน่ใจหรือไม่ว่าต้องการออกจากเกม?";
					case DataMaster.LanguageType.Arabic:
						return "هل أنت متأكد من أنك تريد الخروج؟";
					case DataMaster.LanguageType.Vietnamese:
						return "Bạn có chắc chắn muốn bỏ cuộc?";
					default:
						return "Are you sure want to quit?";
					}
					break;
				}
			// Confirmation after a successful load. Example: LanguageType.Vietnamese reaches its
			// own branch and returns "Tải dữ liệu thành công"; no branch here shares its text with
			// another.
			case TextCode.LoadSuccess:
				{
					switch (lang)
					{
					case DataMaster.LanguageType.English:
						return "Load data successful";
					case DataMaster.LanguageType.Korean:
						return "불러오기 성공";
					case DataMaster.LanguageType.ChineseSm:
						return "载入游戏成功";
					case DataMaster.LanguageType.ChineseTr:
						return "載入遊戲成功";
					case DataMaster.LanguageType.Japanese:
						return "ゲーム再開完了";
					case DataMaster.LanguageType.Spanish:
						return "Datos cargados correctamente";
					case DataMaster.LanguageType.Portuguese:
						return "Dados carregados com sucesso";
					case DataMaster.LanguageType.Russian:
						return "Данные успешно загружены";
					case DataMaster.LanguageType.Italian:
						return "Il caricamento dei dati ha avuto successo";
					case DataMaster.LanguageType.German:
						return "Ladevorgang erfolgreich";
					case DataMaster.LanguageType.French:
						return "Succès du chargement";
					case DataMaster.LanguageType.Indonesian:
						return "Berhasil mengunduh data";
					case DataMaster.LanguageType.Thai:
						return "โหลดข้อมูลเรียบร้อย";
					case DataMaster.LanguageType.Arabic:
						return "تم تحميل البيانات بنجاح";
					case DataMaster.LanguageType.Vietnamese:
						return "Tải dữ liệu thành công";
					default:
						return "Load data successful";
					}
					break;
				}
			// Confirmation after a successful save. The English and default strings contain two
			// spaces between the words, and the returned value keeps both. The ChineseSm and
			// ChineseTr branches return the same two-character-pair string.
			case TextCode.SaveSuccess:
				{
					switch (lang)
					{
					case DataMaster.LanguageType.English:
						return "Successfully  saved";
					case DataMaster.LanguageType.Korean:
						return "저장하기 성공";
					case DataMaster.LanguageType.ChineseSm:
						return "保存成功";
					case DataMaster.LanguageType.ChineseTr:
						return "保存成功";
					case DataMaster.LanguageType.Japanese:
						return "保存完了";
					case DataMaster.LanguageType.Spanish:
						return "Guardado correctamente";
					case DataMaster.LanguageType.Portuguese:
						return "Salvo com sucesso";
					case DataMaster.LanguageType.Russian:
						return "Сохранено";
					case DataMaster.LanguageType.Italian:
						return "Salvato con successo";
					case DataMaster.LanguageType.German:
						return "Gespeichert";
					case DataMaster.LanguageType.French:
						return "Sauvegarde effectuée avec succès";
					case DataMaster.LanguageType.Indonesian:
						return "Berhasil menyimpan";
					case DataMaster.LanguageType.Thai:
						return "บันทึกเรียบร้อย";
					case DataMaster.LanguageType.Arabic:
						return "تم الحفظ بنجاح";
					case DataMaster.LanguageType.Vietnamese:
						return "Lưu thành công";
					default:
						return "Successfully  saved";
					}
					break;
				}
			// Heading for a first-time reward. Only a heading is returned; the size of the bonus
			// is not part of the text and has to come from the caller.
			case TextCode.WelcomeBonus:
				{
					switch (lang)
					{
					case DataMaster.LanguageType.English:
						return "Welcome bonus";
					case DataMaster.LanguageType.Korean:
						return "신규보상";
					case DataMaster.LanguageType.ChineseSm:
						return "新手奖励";
					case DataMaster.LanguageType.ChineseTr:
						return "新手獎勵";
					case DataMaster.LanguageType.Japanese:
						return "新規ボーナス";
					case DataMaster.LanguageType.Spanish:
						return "Bono de bienvenida";
					case DataMaster.LanguageType.Portuguese:
						return "Bonus de boas-vindas";
					case DataMaster.LanguageType.Russian:
						return "Приветственный бонус";
					case DataMaster.LanguageType.Italian:
						return "Bonus di benvenuto";
					case DataMaster.LanguageType.German:
						return "Willkommensbonus";
					case DataMaster.LanguageType.French:
						return "Bonus de bienvenue";
					case DataMaster.LanguageType.Indonesian:
						return "Bonus pengguna baru";
					case DataMaster.LanguageType.Thai:
						return "โบนัสสำหรับมือใหม่";
					case DataMaster.LanguageType.Arabic:
						return "إضافة ترحيبية";
					case DataMaster.LanguageType.Vietnamese:
						return "Tiền thưởng mới";
					default:
						return "Welcome bonus";
					}
					break;
				}
			// Confirmation for giving up the current game. Its Japanese text matches the Japanese
			// text for Quit, while most other languages word the two messages differently.
			case TextCode.QuitNow:
				{
					switch (lang)
					{
					case DataMaster.LanguageType.English:
						return "Do you want to quit now?";
					case DataMaster.LanguageType.Korean:
						return "게임을 포기하겠습니까?";
					case DataMaster.LanguageType.ChineseSm:
						return "您打算放弃游戏吗？";
					case DataMaster.LanguageType.ChineseTr:
						return "您打算放棄遊戲嗎？";
					case DataMaster.LanguageType.Japanese:
						return "ゲームを終了しますか？";
					case DataMaster.LanguageType.Spanish:
						return "¿Deseas salir del juego ahora?";
					case DataMaster.LanguageType.Portuguese:
						return "Deseja sair agora?";
					case DataMaster.LanguageType.Russian:
						return "Вы уверены, что хотите покинуть игру?";
					case DataMaster.LanguageType.Italian:
						return "Vuoi abbandonare il gioco?";
					case DataMaster.LanguageType.German:
						return "Möchtest Du wirklich aufgeben?";
					case DataMaster.LanguageType.French:
						return "Voulez-vous abandonner maintenant?";
					case DataMaster.LanguageType.Indonesian:
						return "Apakah Anda ingin menyerah dari permainan?";
					case DataMaster.LanguageType.Thai:
						return "จะละทิ้งเกมจริงๆหรอ ?";
					case DataMaster.LanguageType.Arabic:
						return "هل تريد الخروج الآن؟";
					case DataMaster.LanguageType.Vietnamese:
						return "Bạn có muốn thoát ngay bây giờ không?";
					default:
						return "Do you want to quit now?";
					}
					break;
				}
			// Notice that play data is lost when the game is deleted. Most branches begin with an
			// asterisk, but the Italian and Arabic strings do not. A caller that strips or styles
			// a leading asterisk will therefore treat those two languages differently.
			case TextCode.WarningDeleteData:
				{
					switch (lang)
					{
					case DataMaster.LanguageType.English:
						return "*notice: Play data will be lost as you delete the game";
					case DataMaster.LanguageType.Korean:
						return "*주의:게임 삭제시 플레이 데이터가 제거됩니다";
					case DataMaster.LanguageType.ChineseSm:
						return "*注意：删除游戏后数据将会丢失";
					case DataMaster.LanguageType.ChineseTr:
						return "*注意：刪除遊戲將會丟失遊戲數據";
					case DataMaster.LanguageType.Japanese:
						return "*注意: ゲームを削除すると、プレイデータが消去されます";
					case DataMaster.LanguageType.Spanish:
						return "*Aviso: La información de Play se perderá si borras el juego";
					case DataMaster.LanguageType.Portuguese:
						return "*Atenção: os dados de jogo serão perdidos se você deletar o game";
					case DataMaster.LanguageType.Russian:
						return "*При удалении игры все игровые данные будет потеряны";
					case DataMaster.LanguageType.Italian:
						return "Attenzione: i dati verranno persi se il gioco verrà eliminato";
					case DataMaster.LanguageType.German:
						return "*Achtung: Alle Spielstände gehen verloren, wenn Du das Spiel löschst";
					case DataMaster.LanguageType.French:
						return "*Attention: Les données du joueur sont effacées lors de la désinstallation du jeu";
					case DataMaster.LanguageType.Indonesian:
						return "*Perhatian: Data permainan akan hilang jika Anda menghapus permainan";
					case DataMaster.LanguageType.Thai:
						return "*คำเตือน: หากทำการลบเกม ข้อมูลที่เคยเล่นมาจะหายหมดเลยนะ";
					case DataMaster.LanguageType.Arabic:
						return "ملاحظة: بيانات اللعب ستفقد عند حذف اللعبة";
					case DataMaster.LanguageType.Vietnamese:
						return "*Chú ý: dữ liệu sẽ bị mất khi bạn xóa các trò chơi";
					default:
						return "*notice: Play data will be lost as you delete the game";
					}
					break;
				}
			// Reminder to save regularly. Some translations name saving to a server or going
			// online, while the English and default text only say to save from time to time.
			case TextCode.WarningSave:
				{
					switch (lang)
					{
					case DataMaster.LanguageType.English:
						return "please save the data from time to time";
					case DataMaster.LanguageType.Korean:
						return "주기적으로 서버에 데이터를 저장해 주세요";
					case DataMaster.LanguageType.ChineseSm:
						return "请定期联网保存游戏数据";
					case DataMaster.LanguageType.ChineseTr:
						return "請定期聯網保存遊戲數據";
					case DataMaster.LanguageType.Japanese:
						return "定期的にサーバーへデータを保存して下さい";
					case DataMaster.LanguageType.Spanish:
						return "Por favor, guarda los datos regularmente";
					case DataMaster.LanguageType.Portuguese:
						return "Por favor salve os dados de jogo com certa frequência";
					case DataMaster.LanguageType.Russian:
						return "Не забудьте время от времени сохранять данные на сервере";
					case DataMaster.LanguageType.Italian:
						return "Ricordati di salvare i dati del gioco periodicamente";
					case DataMaster.LanguageType.German:
						return "Bitte speichere von Zeit zu Zeit deine Spielstände auf unseren Servern";
					case DataMaster.LanguageType.French:
						return "Veillez à sauvegarder régulièrement";
					case DataMaster.LanguageType.Indonesian:
						return "Tolong menyimpan data dari waktu ke waktu";
					case DataMaster.LanguageType.Thai:
						return "อย่าลืมบันทึกเกมบ่อยๆด้วยนะ";
					case DataMaster.LanguageType.Arabic:
						return "يرجى حفظ البيانات من وقت إلى آخر";
					case DataMaster.LanguageType.Vietnamese:
						return "Vui lòng lưu dữ liệu theo định kì";
					default:
						return "please save the data from time to time";
					}
					break;
				}
			// Label for the time of the last save. The string holds no time value, because GetText
			// has no argument to insert one. Any timestamp must be formatted and appended by the
			// caller.
			case TextCode.SaveTime:
				{
					switch (lang)
					{
					case DataMaster.LanguageType.English:
						return "Last save time";
					case DataMaster.LanguageType.Korean:
						return "최종 저장 시간";
					case DataMaster.LanguageType.ChineseSm:
						return "最后保存时间";
					case DataMaster.LanguageType.ChineseTr:
						return "最後的保存時間";
					case DataMaster.LanguageType.Japanese:
						return "最終保存時間";
					case DataMaster.LanguageType.Spanish:
						return "Guardado por última vez";
					case DataMaster.LanguageType.Portuguese:
						return "Salvo pela última vez";
					case DataMaster.LanguageType.Russian:
						return "Последнее сохранение";
					case DataMaster.LanguageType.Italian:
						return "Orario ultimo salvataggio";
					case DataMaster.LanguageType.German:
						return "Letzter Speicherstand";
					case DataMaster.LanguageType.French:
						return "Heure de la dernière sauvegarde";
					case DataMaster.LanguageType.Indonesian:
						return "Waktu data disimpan terakhir";
					case DataMaster.LanguageType.Thai:
						return "เวลาล่าสุดที่บันทึก";
					case DataMaster.LanguageType.Arabic:
						return "وقت آخر حفظ";
					case DataMaster.LanguageType.Vietnamese:
						return "Thời gian lưu trữ cuối cùng";
					default:
						return "Last save time";
					}
					break;
				}
			// Name of the ranked mode. ChineseSm and ChineseTr return the same text. The Thai
			// branch returns the same English "Rank mode" that the English branch and the default
			// return.
			case TextCode.RankMode:
				{
					switch (lang)
					{
					case DataMaster.LanguageType.English:
						return "Rank mode";
					case DataMaster.LanguageType.Korean:
						return "랭크모드";
					case DataMaster.LanguageType.ChineseSm:
						return "排位模式";
					case DataMaster.LanguageType.ChineseTr:
						return "排位模式";
					case DataMaster.LanguageType.Japanese:
						return "ランクモード";
					case DataMaster.LanguageType.Spanish:
						return "Modo de Ranking";
					case DataMaster.LanguageType.Portuguese:
						return "Modo Rank";
					case DataMaster.LanguageType.Russian:
						return "Чемпионат";
					case DataMaster.LanguageType.Italian:
						return "Modalità classifica";
					case DataMaster.LanguageType.German:
						return "Ranked Mode";
					case DataMaster.LanguageType.French:
						return "Mode classé";
					case DataMaster.LanguageType.Indonesian:
						return "Mode Rank";
					case DataMaster.LanguageType.Thai:
						return "Rank mode";
					case DataMaster.LanguageType.Arabic:
						return "وضع الرتبة";
					case DataMaster.LanguageType.Vietnamese:
						return "Chế độ xếp hạng";
					default:
						return "Rank mode";
					}
					break;
				}
			// Label for the score goal. The Portuguese branch returns the English "Target score",
			// identical to the English and default strings. The Russian branch is a single word
			// and carries no number; any score has to be added by the caller.
			case TextCode.TargetScore:
				{
					switch (lang)
					{
					case DataMaster.LanguageType.English:
						return "Target score";
					case DataMaster.LanguageType.Korean:
						return "목표 점수";
					case DataMaster.LanguageType.ChineseSm:
						return "目标分数";
					case DataMaster.LanguageType.ChineseTr:
						return "目標分數";
					case DataMaster.LanguageType.Japanese:
						return "目標得点";
					case DataMaster.LanguageType.Spanish:
						return "Puntuación objetivo";
					case DataMaster.LanguageType.Portuguese:
						return "Target score";
					case DataMaster.LanguageType.Russian:
						return "Необходимо";
					case DataMaster.LanguageType.Italian:
						return "Punteggio dell'obiettivo";
					case DataMaster.LanguageType.German:
						return "Zielpunktezahl";
					case DataMaster.LanguageType.French:
						return "Score cible";
					case DataMaster.LanguageType.Indonesian:
						return "Tujuan nilai";
					case DataMaster.LanguageType.Thai:
						return "คะแนนเป้าหมาย";
					case DataMaster.LanguageType.Arabic:
						return "النتيجة المستهدفة";
					case DataMaster.LanguageType.Vietnamese:
						return "Điểm mục tiêu";
					default:
						return "Target score";
					}
					break;
				}
			// Message for a newly opened chapter, worded in every language in terms of
			// constellations or star groups rather than chapters. Only the enum member uses the
			// word chapter.
			case TextCode.NewChapterOpen:
				{
					switch (lang)
					{
					case DataMaster.LanguageType.English:
						return "Congratulations! You opened a new constellation";
					case DataMaster.LanguageType.Korean:
						return "축하합니다. 새로운 별자리가 오픈되었습니다";
					case DataMaster.LanguageType.ChineseSm:
						return "恭喜！您已解锁新的星系";
					case DataMaster.LanguageType.ChineseTr:
						return "恭喜！您已解鎖新的星系";
					case DataMaster.LanguageType.Japanese:
						return "おめでとうございます新しい星座がオープンされました";
					case DataMaster.LanguageType.Spanish:
						return "¡Felicitaciones! Una nueva constelación ha sido abierta";
					case DataMaster.LanguageType.Portuguese:
						return "Parabéns! Nova constelação aberta";
					case DataMaster.LanguageType.Russian:
						return "Поздравляем, вы открыли новое созвездие!";
					case DataMaster.LanguageType.Italian:
						return "Congratulazioni! Si è aperta una nuova costellazione!";
					case DataMaster.LanguageType.German:
						return "Glückwunsch. Neues Sternzeichen erhalten";
					case DataMaster.LanguageType.French:
						return "Félicitations! Nouvelle constellation débloquée";
					case DataMaster.LanguageType.Indonesian:
						return "Selamat! Konstelasi baru telah terbuka";
					case DataMaster.LanguageType.Thai:
						return "ยินดีด้วย คุณได้เปิดกลุ่มดาวใหม่";
					case DataMaster.LanguageType.Arabic:
						return "تهانينا. قم بفتح برج جديد";
					case DataMaster.LanguageType.Vietnamese:
						return "Chúc mừng. Bạn đã mở được chòm sao mới";
					default:
						return "Congratulations! You opened a new constellation";
					}
					break;
				}
			// Label for moving on. Example: LanguageType.ChineseTr returns "下一個" while ChineseSm
			// returns "下一个"; the two differ in one character.
			case TextCode.Next:
				{
					switch (lang)
					{
					case DataMaster.LanguageType.English:
						return "Next";
					case DataMaster.LanguageType.Korean:
						return "다음";
					case DataMaster.LanguageType.ChineseSm:
						return "下一个";
					case DataMaster.LanguageType.ChineseTr:
						return "下一個";
					case DataMaster.LanguageType.Japanese:
						return "次";
					case DataMaster.LanguageType.Spanish:
						return "Siguiente";
					case DataMaster.LanguageType.Portuguese:
						return "Próximo";
					case DataMaster.LanguageType.Russian:
						return "Далее";
					case DataMaster.LanguageType.Italian:
						return "Prossimo";
					case DataMaster.LanguageType.German:
						return "Forwärts";
					case DataMaster.LanguageType.French:
						return "Suivant";
					case DataMaster.LanguageType.Indonesian:
						return "Selanjutnya";
					case DataMaster.LanguageType.Thai:
						return "ต่อไป";
					case DataMaster.LanguageType.Arabic:
						return "التالي";
					case DataMaster.LanguageType.Vietnamese:
						return "Kế tiếp";
					default:
						return "Next";
					}
					break;
				}
			// Label shown while loading. It carries no progress value or trailing dots in any
			// language, so any animation or percentage must be added by the caller.
			case TextCode.NowLoading:
				{
					switch (lang)
					{
					case DataMaster.LanguageType.English:
						return "Now loading";
					case DataMaster.LanguageType.Korean:
						return "로딩 중";
					case DataMaster.LanguageType.ChineseSm:
						return "正在加载";
					case DataMaster.LanguageType.ChineseTr:
						return "正在加載";
					case DataMaster.LanguageType.Japanese:
						return "ローディング中";
					case DataMaster.LanguageType.Spanish:
						return "Cargando";
					case DataMaster.LanguageType.Portuguese:
						return "Carregando";
					case DataMaster.LanguageType.Russian:
						return "Загрузка";
					case DataMaster.LanguageType.Italian:
						return "Caricamento in corso";
					case DataMaster.LanguageType.German:
						return "Lade";
					case DataMaster.LanguageType.French:
						return "Chargement";
					case DataMaster.LanguageType.Indonesian:
						return "Sedang mengunduh";
					case DataMaster.LanguageType.Thai:
						return "กำลังโหลด";
					case DataMaster.LanguageType.Arabic:
						return "يتم التحميل الآن";
					case DataMaster.LanguageType.Vietnamese:
						return "Đang tải";
					default:
						return "Now loading";
					}
					break;
				}
			// Play button text. Only the Korean, ChineseSm and ChineseTr branches have their own
			// wording, and the two Chinese branches return the same text. Every other branch and
			// the default return "Play". Editing the English word therefore does not change those
			// other branches, because each one holds its own literal.
			case TextCode.Play:
				{
					switch (lang)
					{
					case DataMaster.LanguageType.English:
						return "Play";
					case DataMaster.LanguageType.Korean:
						return "플레이";
					case DataMaster.LanguageType.ChineseSm:
						return "开始";
					case DataMaster.LanguageType.ChineseTr:
						return "开始";
					case DataMaster.LanguageType.Japanese:
						return "Play";
					case DataMaster.LanguageType.Spanish:
						return "Play";
					case DataMaster.LanguageType.Portuguese:
						return "Play";
					case DataMaster.LanguageType.Russian:
						return "Play";
					case DataMaster.LanguageType.Italian:
						return "Play";
					case DataMaster.LanguageType.German:
						return "Play";
					case DataMaster.LanguageType.French:
						return "Play";
					case DataMaster.LanguageType.Indonesian:
						return "Play";
					case DataMaster.LanguageType.Thai:
						return "Play";
					case DataMaster.LanguageType.Arabic:
						return "Play";
					case DataMaster.LanguageType.Vietnamese:
						return "Play";
					default:
						return "Play";
					}
					break;
				}
			// Title line of the game. The English and default strings match. The Chinese and
			// Japanese branches use a phrase that does not carry the same name as the other
			// languages, so the strings are not word-for-word translations of one another.
			case TextCode.TitleText:
				{
					switch (lang)
					{
					case DataMaster.LanguageType.English:
						return "Pokki rescue mission!";
					case DataMaster.LanguageType.Korean:
						return "포키 구출 대작전!";
					case DataMaster.LanguageType.ChineseSm:
						return "一起去探险吧";
					case DataMaster.LanguageType.ChineseTr:
						return "一起去探險吧";
					case DataMaster.LanguageType.Japanese:
						return "一緒に冒険に行こう";
					case DataMaster.LanguageType.Spanish:
						return "¡Misión al Rescate de Pokkies!";
					case DataMaster.LanguageType.Portuguese:
						return "Pokki: missão de resgate!";
					case DataMaster.LanguageType.Russian:
						return "Миссия по спасению Покки!";
					case DataMaster.LanguageType.Italian:
						return "Missione di soccorso per Pokki!";
					case DataMaster.LanguageType.German:
						return "Pokki-Rettungsmission!";
					case DataMaster.LanguageType.French:
						return "Mission de sauvetage des Pokkis!";
					case DataMaster.LanguageType.Indonesian:
						return "Misi menyelamatkan Pokki!";
					case DataMaster.LanguageType.Thai:
						return "ภารกิจช่วยเหลือโพกี้!";
					case DataMaster.LanguageType.Arabic:
						return "مهمة إنقاذ البوكي!";
					case DataMaster.LanguageType.Vietnamese:
						return "Nhiệm vụ giải cứu Pokki!";
					default:
						return "Pokki rescue mission!";
					}
					break;
				}
			// Display name of the hammer item. The German branch returns the same word as English,
			// "Hammer". The matching description is under ItemHammerText.
			case TextCode.ItemHammer:
				{
					switch (lang)
					{
					case DataMaster.LanguageType.English:
						return "Hammer";
					case DataMaster.LanguageType.Korean:
						return "망치";
					case DataMaster.LanguageType.ChineseSm:
						return "锤子";
					case DataMaster.LanguageType.ChineseTr:
						return "錘子";
					case DataMaster.LanguageType.Japanese:
						return "ハンマー";
					case DataMaster.LanguageType.Spanish:
						return "Martillo";
					case DataMaster.LanguageType.Portuguese:
						return "Martelo";
					case DataMaster.LanguageType.Russian:
						return "Молот";
					case DataMaster.LanguageType.Italian:
						return "Martello";
					case DataMaster.LanguageType.German:
						return "Hammer";
					case DataMaster.LanguageType.French:
						return "Marteau";
					case DataMaster.LanguageType.Indonesian:
						return "Palu";
					case DataMaster.LanguageType.Thai:
						return "ค้อน";
					case DataMaster.LanguageType.Arabic:
						return "مطرقة";
					case DataMaster.LanguageType.Vietnamese:
						return "Cây búa";
					default:
						return "Hammer";
					}
					break;
				}
			// Display name of the rainbow item. ChineseSm and ChineseTr return the same two
			// characters, and the Japanese branch is a single character. That is the shortest
			// result in this block.
			case TextCode.ItemRainbow:
				{
					switch (lang)
					{
					case DataMaster.LanguageType.English:
						return "Rainbow";
					case DataMaster.LanguageType.Korean:
						return "무지개";
					case DataMaster.LanguageType.ChineseSm:
						return "彩虹";
					case DataMaster.LanguageType.ChineseTr:
						return "彩虹";
					case DataMaster.LanguageType.Japanese:
						return "虹";
					case DataMaster.LanguageType.Spanish:
						return "Arcoiris";
					case DataMaster.LanguageType.Portuguese:
						return "Arco-íris";
					case DataMaster.LanguageType.Russian:
						return "Радуга";
					case DataMaster.LanguageType.Italian:
						return "Arcobaleno";
					case DataMaster.LanguageType.German:
						return "Regenbogen";
					case DataMaster.LanguageType.French:
						return "Arc en ciel";
					case DataMaster.LanguageType.Indonesian:
						return "Pelangi";
					case DataMaster.LanguageType.Thai:
						return "สายรุ้ง";
					case DataMaster.LanguageType.Arabic:
						return "قوس المطر";
					case DataMaster.LanguageType.Vietnamese:
						return "Cầu vồng";
					default:
						return "Rainbow";
					}
					break;
				}
			// Display name of the colour item. The Vietnamese string ends with a trailing space
			// that stays in the returned value, so its length includes one more character than the
			// visible word.
			case TextCode.ItemColorLight:
				{
					switch (lang)
					{
					case DataMaster.LanguageType.English:
						return "Color light";
					case DataMaster.LanguageType.Korean:
						return "컬러 번개";
					case DataMaster.LanguageType.ChineseSm:
						return "彩色闪电";
					case DataMaster.LanguageType.ChineseTr:
						return "彩色閃電";
					case DataMaster.LanguageType.Japanese:
						return "カラー稲妻";
					case DataMaster.LanguageType.Spanish:
						return "Relámpago de color";
					case DataMaster.LanguageType.Portuguese:
						return "Luz de cores";
					case DataMaster.LanguageType.Russian:
						return "Молния";
					case DataMaster.LanguageType.Italian:
						return "Lampo di colori";
					case DataMaster.LanguageType.German:
						return "Bunter Blitz";
					case DataMaster.LanguageType.French:
						return "Eclair de couleur";
					case DataMaster.LanguageType.Indonesian:
						return "Petir berwarna";
					case DataMaster.LanguageType.Thai:
						return "สายฟ้าหลากสี";
					case DataMaster.LanguageType.Arabic:
						return "ضوء اللون";
					case DataMaster.LanguageType.Vietnamese:
						return "Tia chớp ";
					default:
						return "Color light";
					}
					break;
				}
			// Display name of the bomb item. Several languages share a word: Spanish, Portuguese
			// and Italian return "Bomba", German and French return "Bombe", and Indonesian and
			// Vietnamese return "Bom".
			case TextCode.ItemBomb:
				{
					switch (lang)
					{
					case DataMaster.LanguageType.English:
						return "Bomb";
					case DataMaster.LanguageType.Korean:
						return "폭탄";
					case DataMaster.LanguageType.ChineseSm:
						return "炸弹";
					case DataMaster.LanguageType.ChineseTr:
						return "炸彈";
					case DataMaster.LanguageType.Japanese:
						return "爆弾";
					case DataMaster.LanguageType.Spanish:
						return "Bomba";
					case DataMaster.LanguageType.Portuguese:
						return "Bomba";
					case DataMaster.LanguageType.Russian:
						return "Бомба";
					case DataMaster.LanguageType.Italian:
						return "Bomba";
					case DataMaster.LanguageType.German:
						return "Bombe";
					case DataMaster.LanguageType.French:
						return "Bombe";
					case DataMaster.LanguageType.Indonesian:
						return "Bom";
					case DataMaster.LanguageType.Thai:
						return "ระเบิด";
					case DataMaster.LanguageType.Arabic:
						return "قنبلة";
					case DataMaster.LanguageType.Vietnamese:
						return "Bom";
					default:
						return "Bomb";
					}
					break;
				}
			// Description of the hammer item, shown with the name from ItemHammer. ChineseSm and
			// ChineseTr return the same string. Only a sentence is returned; no item name is
			// joined into it.
			case TextCode.ItemHammerText:
				{
					switch (lang)
					{
					case DataMaster.LanguageType.English:
						return "Clears a Pokki or an item";
					case DataMaster.LanguageType.Korean:
						return "포키 또는 아이템을 터트려줍니다";
					case DataMaster.LanguageType.ChineseSm:
						return "可以清除布奇或道具";
					case DataMaster.LanguageType.ChineseTr:
						return "可以清除布奇或道具";
					case DataMaster.LanguageType.Japanese:
						return "ポッキー、またはアイテムを噴き出してくれます";
					case DataMaster.LanguageType.Spanish:
						return "Puedes bombear a un Pokki o a un artículo";
					case DataMaster.LanguageType.Portuguese:
						return "Liberar o pokki e o item";
					case DataMaster.LanguageType.Russian:
						return "Взрывает Покки или предметы";
					case DataMaster.LanguageType.Italian:
						return "Fai esplodere il Pokki o l'oggetto";
					case DataMaster.LanguageType.German:
						return "Entfernt entweder die Pokkis oder Items";
					case DataMaster.LanguageType.French:
						return "Elimine les Pokkis ou les objets";
					case DataMaster.LanguageType.Indonesian:
						return "Hilangkan Pokki atau item";
					case DataMaster.LanguageType.Thai:
						return "ทำให้โพกี้หรือไอเทมหายไป";
					case DataMaster.LanguageType.Arabic:
						return "يزيل إما البوكي أو العنصر";
					case DataMaster.LanguageType.Vietnamese:
						return "Xóa cả pokki hoặc item";
					default:
						return "Clears a Pokki or an item";
					}
					break;
				}
			// Description of the rainbow item, which lets separated pieces be linked. Each
			// language has its own sentence, and the default matches English.
			case TextCode.ItemRainbowText:
				{
					switch (lang)
					{
					case DataMaster.LanguageType.English:
						return "You can connect Pokkies apart from each other";
					case DataMaster.LanguageType.Korean:
						return "서로 떨어진 포키를 연결시켜줍니다";
					case DataMaster.LanguageType.ChineseSm:
						return "可以连接没有靠在一起的布奇";
					case DataMaster.LanguageType.ChineseTr:
						return "可以連接沒有靠在一起的布奇";
					case DataMaster.LanguageType.Japanese:
						return "それぞれ離れてしまったポッキーを連結させてくれます";
					case DataMaster.LanguageType.Spanish:
						return "Puedes conectar a Pokkies que están alejados uno del otro";
					case DataMaster.LanguageType.Portuguese:
						return "Isso pode conectar pokkies distantes um dos outros";
					case DataMaster.LanguageType.Russian:
						return "Соединяет Покки, которые находятся на расстоянии друг от друга";
					case DataMaster.LanguageType.Italian:
						return "Connette i Pokki lontani fra di loro";
					case DataMaster.LanguageType.German:
						return "Verbindet voneinander weit entfernte Pokkis";
					case DataMaster.LanguageType.French:
						return "Relie les Pokkis éloignés les uns des autres";
					case DataMaster.LanguageType.Indonesian:
						return "Hubungkan Pokki yang terpisah-pisah";
					case DataMaster.LanguageType.Thai:
						return "ทำให้โพกี้ที่แยกอยู่เชื่อมเข้าหากัน";
					case DataMaster.LanguageType.Arabic:
						return "يمكن أن تصل البوكي المتفرقة عن بعضها";
					case DataMaster.LanguageType.Vietnamese:
						return "Giữ kết nối các pokki với nhau";
					default:
						return "You can connect Pokkies apart from each other";
					}
					break;
				}
			// Description of the colour item, which clears every piece of one colour. GetText has
			// no parameter for the colour, so the text names no specific colour.
			case TextCode.ItemColorLightText:
				{
					switch (lang)
					{
					case DataMaster.LanguageType.English:
						return "You can eliminate all the Pokkies of one color";
					case DataMaster.LanguageType.Korean:
						return "같은색의 포키를 모두 터트려줍니다";
					case DataMaster.LanguageType.ChineseSm:
						return "可以清除所有相同颜色的布奇";
					case DataMaster.LanguageType.ChineseTr:
						return "可以清除所有相同顏色的布奇";
					case DataMaster.LanguageType.Japanese:
						return "同じ色のポッキーを全て噴き出してくれます";
					case DataMaster.LanguageType.Spanish:
						return "Puedes eliminar a Pokkies del mismo color";
					case DataMaster.LanguageType.Portuguese:
						return "Isso pode eliminar pokkies de uma cor específica";
					case DataMaster.LanguageType.Russian:
						return "Взрывает все Покки одного цвета";
					case DataMaster.LanguageType.Italian:
						return "Fa saltar per aria tutti i Pokki di questo stesso colore";
					case DataMaster.LanguageType.German:
						return "Nimmt die Pokkis der gleichen Farbe aus dem Spiel";
					case DataMaster.LanguageType.French:
						return "Elimine les Pokkis de la même couleur";
					case DataMaster.LanguageType.Indonesian:
						return "Hilangkan semua Pokki yang berwarna sama";
					case DataMaster.LanguageType.Thai:
						return "ทำให้โพกี้ที่มีสีเดียวกันหายไป";
					case DataMaster.LanguageType.Arabic:
						return "يمكن القضاء على البوكي ذو لون محدد";
					case DataMaster.LanguageType.Vietnamese:
						return "Có thể loại bỏ các Pokki có màu sắc giống nhau";
					default:
						return "You can eliminate all the Pokkies of one color";
					}
					break;
				}
			// Description of the bomb item, which clears pieces in an area. The blank line before
			// the inner switch's closing brace has no effect. The default still returns the
			// English sentence.
			case TextCode.ItemBombText:
				{
					switch (lang)
					{
					case DataMaster.LanguageType.English:
						return "You can eliminate all the Pokki within a certain range";
					case DataMaster.LanguageType.Korean:
						return "포키 주위를 터트려 줍니다";
					case DataMaster.LanguageType.ChineseSm:
						return "可以将布奇的周围清除";
					case DataMaster.LanguageType.ChineseTr:
						return "可以將布奇的周圍清除";
					case DataMaster.LanguageType.Japanese:
						return "一定周囲のポッキーを噴き出してくれます";
					case DataMaster.LanguageType.Spanish:
						return "Puedes bombardear a los Pokkies si están cerca";
					case DataMaster.LanguageType.Portuguese:
						return "Isso pode atingir um pokki que está distante";
					case DataMaster.LanguageType.Russian:
						return "Взрывает Покки вокруг себя";
					case DataMaster.LanguageType.Italian:
						return "Fa esplodere i Pokki in una certa area";
					case DataMaster.LanguageType.German:
						return "Jagt alles in der Umgebung in die Luft";
					case DataMaster.LanguageType.French:
						return "Explose les Pokkis à proximité";
					case DataMaster.LanguageType.Indonesian:
						return "Hilangkan Pokki di sekitar";
					case DataMaster.LanguageType.Thai:
						return "ทำให้โพกี้ที่อยู่รอบๆหายไป";
					case DataMaster.LanguageType.Arabic:
						return "يمكن أن تفجر البوكي في خلال نطاق محدد";
					case DataMaster.LanguageType.Vietnamese:
						return "Có thể đánh bom pokki trong một phạm vi nhất định";
					default:
						return "You can eliminate all the Pokki within a certain range";

					}
					break;
				}
			// Prompt to choose a piece or an item. The English and default strings use a lowercase
			// piece name here, while the item descriptions above capitalise it.
			case TextCode.SelectItem:
				{
					switch (lang)
					{
					case DataMaster.LanguageType.English:
						return "Select the pokki or the item";
					case DataMaster.LanguageType.Korean:
						return "포키 또는 아이템을 선택해 주세요";
					case DataMaster.LanguageType.ChineseSm:
						return "请选择布奇或道具";
					case DataMaster.LanguageType.ChineseTr:
						return "請選擇布奇或道具";
					case DataMaster.LanguageType.Japanese:
						return "ポッキー、またはアイテムを選択して下さい";
					case DataMaster.LanguageType.Spanish:
						return "Selecciona un Pokki o un artículo";
					case DataMaster.LanguageType.Portuguese:
						return "Selecione o pokki ou o item";
					case DataMaster.LanguageType.Russian:
						return "Выберите Покки или предмет";
					case DataMaster.LanguageType.Italian:
						return "Seleziona Pokki oppure oggetto";
					case DataMaster.LanguageType.German:
						return "Wähle den Pokki oder das Item";
					case DataMaster.LanguageType.French:
						return "Choisissez un Pokki ou un objet";
					case DataMaster.LanguageType.Indonesian:
						return "Pilih Pokki atau item";
					case DataMaster.LanguageType.Thai:
						return "เลือกโพกี้หรือไอเทมสิ";
					case DataMaster.LanguageType.Arabic:
						return "قم بإختيار البوكي أو العنصر";
					case DataMaster.LanguageType.Vietnamese:
						return "Chọn pokki hoặc item";
					default:
						return "Select the pokki or the item";
					}
					break;
				}
			// Prompt to choose the piece to clear. Example: LanguageType.French returns
			// "Sélectionnez le Pokki à effacer", and an unlisted language returns the English
			// prompt.
			case TextCode.SelectBreakBall:
				{
					switch (lang)
					{
					case DataMaster.LanguageType.English:
						return "Select the pokki you want to clear";
					case DataMaster.LanguageType.Korean:
						return "클리어할 포키를 선택해 주세요";
					case DataMaster.LanguageType.ChineseSm:
						return "请选择希望清除的布奇";
					case DataMaster.LanguageType.ChineseTr:
						return "請選擇希望清除的布奇";
					case DataMaster.LanguageType.Japanese:
						return "クリアしたいポッキーを選択して下さい";
					case DataMaster.LanguageType.Spanish:
						return "Selecciona el Pokki que deseas eliminar";
					case DataMaster.LanguageType.Portuguese:
						return "Selecione o pokki que você quer liberar";
					case DataMaster.LanguageType.Russian:
						return "Выберите Покки для удаления";
					case DataMaster.LanguageType.Italian:
						return "Seleziona i Pokki che vuoi eliminare";
					case DataMaster.LanguageType.German:
						return "Wähle den Pokki, den Du verschwinden lassen möchtest";
					case DataMaster.LanguageType.French:
						return "Sélectionnez le Pokki à effacer";
					case DataMaster.LanguageType.Indonesian:
						return "Pilih Pokki yang ingin Anda hilangkan";
					case DataMaster.LanguageType.Thai:
						return "เลือกโพกี้ที่ต้องการเคลียร์";
					case DataMaster.LanguageType.Arabic:
						return "قم بإختيار البوكي اللذي تريد إزالته";
					case DataMaster.LanguageType.Vietnamese:
						return "Chọn pokki bạn muốn xóa";
					default:
						return "Select the pokki you want to clear";
					}
					break;
				}
			// Prompt to choose the piece to swap. It uses the same pattern as SelectBreakBall,
			// with one branch per language and an English default.
			case TextCode.SelectReplaceBall:
				{
					switch (lang)
					{
					case DataMaster.LanguageType.English:
						return "Select the pokki to be replaced";
					case DataMaster.LanguageType.Korean:
						return "교체할 포키를 선택해 주세요";
					case DataMaster.LanguageType.ChineseSm:
						return "请选择希望替换的布奇";
					case DataMaster.LanguageType.ChineseTr:
						return "請選擇希望替換的布奇";
					case DataMaster.LanguageType.Japanese:
						return "交代したいポッキーを選択して下さい";
					case DataMaster.LanguageType.Spanish:
						return "Selecciona el Pokki que deseas reemplazar";
					case DataMaster.LanguageType.Portuguese:
						return "Selecione o pokki que deve ser substituído";
					case DataMaster.LanguageType.Russian:
						return "Выберите Покки для замены";
					case DataMaster.LanguageType.Italian:
						return "Seleziona i Pokki da rimpiazzare";
					case DataMaster.LanguageType.German:
						return "Wähle den Pokki, den Du ersetzen möchtest";
					case DataMaster.LanguageType.French:
						return "Sélectionnez le Pokki à remplacer";
					case DataMaster.LanguageType.Indonesian:
						return "Pilih Pokki yang akan Anda tukarkan";
					case DataMaster.LanguageType.Thai:
						return "เลือกโพกี้ที่ต้องการสลับ";
					case DataMaster.LanguageType.Arabic:
						return "قم بإختيار البوكي لإستبداله";
					case DataMaster.LanguageType.Vietnamese:
						return "Chọn pokki để được thay thế";
					default:
						return "Select the pokki to be replaced";
					}
					break;
				}
			// Message shown when no piece can be linked. Each language has its own sentence; the
			// Russian one is noticeably longer than the rest, which matters for fixed-width text
			// boxes.
			case TextCode.NoConnectBall:
				{
					switch (lang)
					{
					case DataMaster.LanguageType.English:
						return "No more pokki to connect";
					case DataMaster.LanguageType.Korean:
						return "연결할 포키가 없습니다";
					case DataMaster.LanguageType.ChineseSm:
						return "没有可连接的布奇";
					case DataMaster.LanguageType.ChineseTr:
						return "沒有可連接的布奇";
					case DataMaster.LanguageType.Japanese:
						return "連結するポッキーがありません";
					case DataMaster.LanguageType.Spanish:
						return "No hay más Pokkies que conectar";
					case DataMaster.LanguageType.Portuguese:
						return "Não há mais pokkies para serem conectados";
					case DataMaster.LanguageType.Russian:
						return "К сожалению, Покки, которые можно соединить, нет";
					case DataMaster.LanguageType.Italian:
						return "Non vi sono altri Pokki da connettere";
					case DataMaster.LanguageType.German:
						return "Keine Pokkis zum Verbinden";
					case DataMaster.LanguageType.French:
						return "Aucun Pokki à relier";
					case DataMaster.LanguageType.Indonesian:
						return "Tidak ada Pokki yang dapat dihubungkan";
					case DataMaster.LanguageType.Thai:
						return "ไม่มีโพกี้ที่สามารถเชื่อมกันแล้ว";
					case DataMaster.LanguageType.Arabic:
						return "لايوجد بوكي للتوصيل";
					case DataMaster.LanguageType.Vietnamese:
						return "Không có thêm pokki để kết nối";
					default:
						return "No more pokki to connect";
					}
					break;
				}
			// Notice that a new item can be used. ChineseSm and ChineseTr return the same string.
			// The item's name is not included, so a caller that wants it must add the name from
			// the Item codes.
			case TextCode.NewItem:
				{
					switch (lang)
					{
					case DataMaster.LanguageType.English:
						return "New item now available";
					case DataMaster.LanguageType.Korean:
						return "새로운 아이템을 사용할 수 있습니다";
					case DataMaster.LanguageType.ChineseSm:
						return "可以使用新的道具";
					case DataMaster.LanguageType.ChineseTr:
						return "可以使用新的道具";
					case DataMaster.LanguageType.Japanese:
						return "新しいアイテムを使用することができます";
					case DataMaster.LanguageType.Spanish:
						return "Nuevo artículo disponible";
					case DataMaster.LanguageType.Portuguese:
						return "Um novo item está disponível";
					case DataMaster.LanguageType.Russian:
						return "В ваше пользование поступил новый предмет";
					case DataMaster.LanguageType.Italian:
						return "E' disponibile un nuovo oggetto";
					case DataMaster.LanguageType.German:
						return "Ein neues Item kann jetzt verwendet werden";
					case DataMaster.LanguageType.French:
						return "Nouvel objet à utiliser disponible";
					case DataMaster.LanguageType.Indonesian:
						return "Item baru telah tersedia sekarang";
					case DataMaster.LanguageType.Thai:
						return "สามารถใช้ไอเทมใหม่ได้แล้ว";
					case DataMaster.LanguageType.Arabic:
						return "عنصر جديد متاح الآن";
					case DataMaster.LanguageType.Vietnamese:
						return "Đã có mặt hàng mới";
					default:
						return "New item now available";
					}
					break;
				}
			// Instruction to link more pieces than a required count. The count itself is not in
			// the string, because GetText takes no number. Some translations say "at least" the
			// count, while the English says "more than".
			case TextCode.ConnectMore:
				{
					switch (lang)
					{
					case DataMaster.LanguageType.English:
						return "Connect more Pokkies than the given number";
					case DataMaster.LanguageType.Korean:
						return "정해진 수 이상 포키를 연결해주세요";
					case DataMaster.LanguageType.ChineseSm:
						return "请连接规定数量以上的布奇";
					case DataMaster.LanguageType.ChineseTr:
						return "請連接規定數量以上的布奇";
					case DataMaster.LanguageType.Japanese:
						return "決まった数以上のポッキーを連結させて下さい";
					case DataMaster.LanguageType.Spanish:
						return "Conecte más Pokkies que el número determinado";
					case DataMaster.LanguageType.Portuguese:
						return "Conecte mais Pokkies que o número determinado";
					case DataMaster.LanguageType.Russian:
						return "Создайте цепочку из Покки, количеством не менее заданного";
					case DataMaster.LanguageType.Italian:
						return "Collega un numero di Pokki maggiore rispetto a quello indicato";
					case DataMaster.LanguageType.German:
						return "Verbinde mehr Pokkis als angegeben";
					case DataMaster.LanguageType.French:
						return "Reliez un plus grand nombre de Pokkis que celui indiqué";
					case DataMaster.LanguageType.Indonesian:
						return "Menghubungkan Pokki setidaknya sesuai jumlah yang ditentukan";
					case DataMaster.LanguageType.Thai:
						return "เชื่อมต่อโพกี้ให้ได้จำนวนอย่างน้อยตามที่กำหนด";
					case DataMaster.LanguageType.Arabic:
						return "قم بتوصيل عدد أكثر من العدد المعطى من البوكيهات";
					case DataMaster.LanguageType.Vietnamese:
						return "Hãy kết nối bằng số lượng vượt quá quy định";
					default:
						return "Connect more Pokkies than the given number";
					}
					break;
				}
			// Heading for language selection. The English and default strings read "Language
			// Select". The Spanish branch returns "Language " with a trailing space, and the
			// Russian through Vietnamese branches (eight in all) return "Language". Only Korean,
			// the two Chinese branches, Japanese and Portuguese are translated.
			case TextCode.LanguageSelect:
				{
					switch (lang)
					{
					case DataMaster.LanguageType.English:
						return "Language Select";
					case DataMaster.LanguageType.Korean:
						return "언어선택";
					case DataMaster.LanguageType.ChineseSm:
						return "选择语言";
					case DataMaster.LanguageType.ChineseTr:
						return "選擇語言";
					case DataMaster.LanguageType.Japanese:
						return "言語選択";
					case DataMaster.LanguageType.Spanish:
						return "Language ";
					case DataMaster.LanguageType.Portuguese:
						return "Idioma";
					case DataMaster.LanguageType.Russian:
						return "Language";
					case DataMaster.LanguageType.Italian:
						return "Language";
					case DataMaster.LanguageType.German:
						return "Language";
					case DataMaster.LanguageType.French:
						return "Language";
					case DataMaster.LanguageType.Indonesian:
						return "Language";
					case DataMaster.LanguageType.Thai:
						return "Language";
					case DataMaster.LanguageType.Arabic:
						return "Language";
					case DataMaster.LanguageType.Vietnamese:
						return "Language";
					default:
						return "Language Select";
					}
					break;
				}
			// Here the lang argument selects which language's name is returned, not the language
			// the interface is currently shown in. Example: GetText(TextCode.Language,
			// DataMaster.LanguageType.German) returns "Deutsch" whatever language is active.
			case TextCode.Language:
				{
					switch (lang)
					{
					case DataMaster.LanguageType.English:
						// Each case gives the language's own name as shown in a language picker,
						// and the default also returns "English".
						return "English";
					case DataMaster.LanguageType.Korean:
						return "한국어";
					case DataMaster.LanguageType.ChineseSm:
						return "中国简体";
					case DataMaster.LanguageType.ChineseTr:
						return "中国传统";
					case DataMaster.LanguageType.Japanese:
						return "日本語";
					case DataMaster.LanguageType.Spanish:
						return "español";
					case DataMaster.LanguageType.Portuguese:
						return "português";
					case DataMaster.LanguageType.Russian:
						return "русский";
					case DataMaster.LanguageType.Italian:
						return "italiano";
					case DataMaster.LanguageType.German:
						return "Deutsch";
					case DataMaster.LanguageType.French:
						return "français";
					case DataMaster.LanguageType.Indonesian:
						return "Indonesia";
					case DataMaster.LanguageType.Thai:
						return "เไทย";
					case DataMaster.LanguageType.Arabic:
						return "العربية";
					case DataMaster.LanguageType.Vietnamese:
						return "tiếng Việt";
					default:
						return "English";
					}
					break;
				}

		// Question offering a reward after a video ad. Only English, Korean, ChineseSm, ChineseTr
		// and Japanese return their own text. The other ten branches and the default all return
		// the same English sentence.
		case TextCode.RewardStep:
                {
                    switch (lang)
                    {
                        case DataMaster.LanguageType.English:
                            return "Get reward below after watching video Ad?";
                        case DataMaster.LanguageType.Korean:
                            return "동영상 시청후 아래 보상을 받으시겠습니까?";
                        case DataMaster.LanguageType.ChineseSm:
                            return "在观看视频广告后获得以下奖励？";
                        case DataMaster.LanguageType.ChineseTr:
                            return "在觀看視頻廣告後獲得以下獎勵？";
                        case DataMaster.LanguageType.Japanese:
                            return "動画の広告を視聴した後、補償を受けますか?";
                        case DataMaster.LanguageType.Spanish:
                            return "Get reward below after watching video Ad?";
                        case DataMaster.LanguageType.Portuguese:
                            return "Get reward below after watching video Ad?";
                        case DataMaster.LanguageType.Russian:
                            return "Get reward below after watching video Ad?";
                        case DataMaster.LanguageType.Italian:
                            return "Get reward below after watching video Ad?";
                        case DataMaster.LanguageType.German:
                            return "Get reward below after watching video Ad?";
                        case DataMaster.LanguageType.French:
                            return "Get reward below after watching video Ad?";
                        case DataMaster.LanguageType.Indonesian:
                            return "Get reward below after watching video Ad?";
                        case DataMaster.LanguageType.Thai:
                            return "Get reward below after watching video Ad?";
                        case DataMaster.LanguageType.Arabic:
                            return "Get reward below after watching video Ad?";
                        case DataMaster.LanguageType.Vietnamese:
                            return "Get reward below after watching video Ad?";
                        default:
                            return "Get reward below after watching video Ad?";
                    }
                    break;
                }
            // Reached only when code is not one of the named TextCode members, for example an
            // out-of-range integer cast to the enum.
            default:
                // An empty string rather than null, so callers can assign the result to a text
                // field or take its length without a null check. The same result also means that
                // nothing was found for the key.
                return string.Empty;
        }

    }

}
