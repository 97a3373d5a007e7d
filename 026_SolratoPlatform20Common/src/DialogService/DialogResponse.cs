namespace Solrato.Platform20.Common.DialogService
{
    /// <summary>
    /// The button the user chose; None means no choice was made.
    /// </summary>
    public enum DialogResponse
    {
        Cancel,
        No,
        None,
        OK,
        Yes,

        /// <summary>
        /// Answers of dialogs whose buttons the caller supplies; the last four are other spellings of
        /// the answers above.
        /// </summary>
        ApplyChanges,
        Close,
        Continue,
        DoNotSave,
        Export,
        Hidden,
        Import,
        MethodSaveAs,
        OkOrCloseButtonClicked,
        Remove,
        Replace,
        Save,
        SaveAs,
        SaveChanges,
        SaveDraft,
        SaveVersion,
        YesOrOk,
        Ok = OK,
        YES = Yes,
        NO = No,
        DontSave = DoNotSave
    }
}
