using System;
using System.Collections.Generic;
using System.Windows.Forms;


/// <summary>
/// Keeps one form instance per type. Constructor arguments are used only on the first request, and
/// later calls return the cached instance.
/// </summary>
class SingletonFormProvider
{
    public static T GetInstance<T>(Form owner) where T : Form
    {
        // Passing null as the params array makes CreateInstance use the parameterless constructor.
        return GetInstance<T>(owner, null);
    }

    public static T GetInstance<T>(Form owner, params object[] args) where T : Form
    {
        if (!mTypeFormLookup.ContainsKey(typeof(T)))
        {
            Form frm = Activator.CreateInstance(typeof(T), args) as Form;
            mTypeFormLookup.Add(typeof(T), frm);
            frm.FormClosing += new FormClosingEventHandler(remover);
        }

        return (T)mTypeFormLookup[typeof(T)];
    }
    static void remover(object sender, FormClosingEventArgs e)
    {
        var frm = sender as Form;
        if (frm == null) return;
        // On application exit, shutdown or its owner's closing the form closes and leaves the cache.
        if (e.CloseReason != CloseReason.UserClosing) { mTypeFormLookup.Remove(frm.GetType()); return; }
        // A user's close is cancelled and the form is hidden. The cached instance stays alive and is
        // shown again next time.
        e.Cancel = true;
        frm.Hide();
    }
    private static Dictionary<Type, Form> mTypeFormLookup = new Dictionary<Type, Form>();
}
