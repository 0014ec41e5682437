namespace ObriRio.RaceClient {
    public partial class UpdateForm2 : global::System.Windows.Forms.Form
    {
        private global::System.ComponentModel.IContainer components;
        private global::System.Windows.Forms.Label labelText;
        private global::System.Windows.Forms.Label labelWait;
    }
}
