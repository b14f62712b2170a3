using ZenreVex.Model;

namespace ZenreVex.Common
{
    /*
     * Интерфейс наблюдателя за нажатиями и отжатиями горячих сочетаний клавиш
     * */
    public interface IHotKeyComboObserver
    {
        //хоткей нажат
        void OnSystemWideHotKeyComboPressed(HotKeyCombo hotKeyCombo);
        //хоткей отжат
        void OnSystemWideHotKeyComboReleased(HotKeyCombo hotKeyCombo);
    }
}
