/*
 * Runs exception-handling scenarios from an ASP.NET page: each button calls the static MyClass,
 * whose methods run stored procedures through SqlHelper or do arithmetic. Every MyClass method
 * catches its own exceptions and passes them by reference to
 * BusinessLogicExceptionHandler.HandleExcetion. It throws the possibly replaced exception only
 * when that call returns true, and otherwise returns null, zero or nothing. The page handlers
 * catch whatever escapes and write its message into TextBox1, while table results are bound to
 * GridView1. The sixth scenario skips the business layer and gives its exception to
 * UserInterfaceExceptionHandler instead.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Common.Helpers.Logging;
using Common.Helpers.ExceptionHandling;
using System.Data.SqlClient;
using System.Data.Common;
using Common.Helpers.DataAccess;
using System.Data;

namespace HelpersTestWeb
{
    public class _Default : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected Button btnScenario1;
        protected Button btnScenario2;
        protected Button btnScenario3;
        protected Button btnScenario4;
        protected Button btnScenario5;
        protected Button btnScenario6;
        protected GridView GridView1;
        protected TextBox TextBox1;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Both output controls start hidden on the first request only; postbacks leave them as
            // the handlers set them.
            if (!IsPostBack)
            {
                GridView1.Visible = false;
                TextBox1.Visible = false;
            }
        }

        protected void btnScenario1_Click(object sender, EventArgs e)
        {
            try
            {
                DataTable dt = MyClass.GetCustomersList();
                GridView1.DataSource = dt;
                GridView1.DataBind();
                GridView1.Visible = true;
            }
            catch (Exception ex)
            {
                TextBox1.Visible = true;
                TextBox1.Text = ex.Message.ToString();
            }
        }

        protected void btnScenario2_Click(object sender, EventArgs e)
        {
            try
            {
                // Nothing is displayed on success; the text box changes only when an exception
                // escapes the business layer.
                object retVal = MyClass.InsertCustomer("ABC", "ABC INC"); 
            }
            catch (Exception ex)
            {
                TextBox1.Visible = true;
                TextBox1.Text = ex.Message.ToString();
            }
        }

        protected void btnScenario3_Click(object sender, EventArgs e)
        {
            try
            {
                DataTable dt = MyClass.GetCustomerData("");
                GridView1.DataSource = dt;
                GridView1.DataBind();
                GridView1.Visible = true;
            }
            catch (Exception ex)
            {
                TextBox1.Visible = true;
                TextBox1.Text = ex.Message.ToString();
            }
        }

        protected void btnScenario4_Click(object sender, EventArgs e)
        {
            try
            {
                // The zero divisor raises DivideByZeroException inside DoSomeCalculation. If its
                // handler returns false, the method yields 0 and this shows "Result is 0";
                // otherwise the catch below shows the exception's message.
                int retVal=MyClass.DoSomeCalculation(10, 0);
                TextBox1.Visible = true;
                TextBox1.Text = "Calculation performed successfully. Result is " + retVal.ToString();
            }
            catch (Exception ex)
            {
                TextBox1.Visible = true;
                TextBox1.Text = ex.Message.ToString();
            }
        }

        protected void btnScenario5_Click(object sender, EventArgs e)
        {
            try
            {
                 // The success message appears whenever SaveInvoice returns normally, which
                 // happens when the limit holds or when its handler declines to rethrow.
                 MyClass.SaveInvoice("ABC", 1200);
                 TextBox1.Visible = true;
                 TextBox1.Text = "Invoice saved successfully" ;
            }
            catch (Exception ex)
            {
                TextBox1.Visible = true;
                TextBox1.Text = ex.Message.ToString();
            }
        }

        protected void btnScenario6_Click(object sender, EventArgs e)
        {
            try
            {
                //Exception will occur here. But will be caught by User Interface Handler and
                //Will have the default treatement from Helper
                int A=20;
                int B=0;
                // Integer division by zero throws DivideByZeroException here, so the next two
                // lines never run.
                int Result=A/B; 
                TextBox1.Visible = true;
                TextBox1.Text = "Divided Successfully. Result is " + Result.ToString();
            }
            catch (Exception ex)
            {
                bool handled = false;
                // ex is passed by reference, so the message shown next comes from whatever
                // exception the handler leaves in it.
                handled = UserInterfaceExceptionHandler.HandleExcetion(ref ex);
                TextBox1.Visible = true;
                TextBox1.Text = ex.Message.ToString();
            }
        }
    }

    public static class MyClass
    {  
        public static DataTable GetCustomersList()
        {
            DataTable dt = new DataTable();
            try
            {
                dt = SqlHelper.GetDataTable("GetCustomerList");
                return dt;

            }
            catch (Exception ex)
            {
                bool rethrow = false;
                // The handler may replace ex. True means throw the resulting exception; false
                // means the caller gets null instead of a table.
                rethrow = BusinessLogicExceptionHandler.HandleExcetion(ref ex);
                if (rethrow == true)
                {
                    throw ex;
                }
                else
                {
                    return null;
                }

            }
        }

        public static Object InsertCustomer(string code,string name)
        {
            object recordsAffected;
            try
            {
                object[] parameterValues = { code, name };
                recordsAffected = SqlHelper.ExecuteNonQuery("InsertCustomer", parameterValues,true); 
                return recordsAffected;

            }
            catch (Exception ex)
            {
                bool rethrow = false;
                rethrow = BusinessLogicExceptionHandler.HandleExcetion(ref ex);
                if (rethrow == true)
                {
                    throw ex;
                }
                else
                {
                    return null;
                }
            }
        }

        public static DataTable GetCustomerData(string code)
        {
            DataTable dt;
            try
            {
                object[] parameterValues = { code};
                dt = SqlHelper.GetDataTable("GetCustomerData", parameterValues);
                return dt;

            }
            catch (Exception ex)
            {
                bool rethrow = false;
                rethrow = BusinessLogicExceptionHandler.HandleExcetion(ref ex);
                if (rethrow == true)
                {
                    throw ex;
                }
                else
                {
                    return null;
                }

            }
        }


        public static int DoSomeCalculation(int A,int B)
        {
            int retVal;
            try
            {
                // A zero B throws DivideByZeroException, as with 10 / 0 from scenario 4. A nonzero
                // B gives truncated integer division, so 10 / 3 returns 3.
                retVal = A / B;
                return retVal;
            }
            catch (Exception ex)
            {
                bool rethrow = false;
                rethrow = BusinessLogicExceptionHandler.HandleExcetion(ref ex);
                if (rethrow == true)
                {
                    throw ex;
                }
                else
                {
                    return 0;
                }

            }
        }

        public static void SaveInvoice(string cust_code,int amount)
        {
            try
            {
                object[] parameterValues = { cust_code};
                // Uses the same stored procedure as GetCustomerData. An empty result makes Rows[0]
                // throw, and that failure goes through the catch below.
                DataTable dt = SqlHelper.GetDataTable("GetCustomerData", parameterValues); 
                // Columns are read by position, index 2 as the credit limit and index 3 as the
                // outstanding amount. The unboxing casts succeed only if those columns hold Int32
                // values.
                int credit_limit=(int)dt.Rows[0].ItemArray[2];
                int outstanding_amount=(int)dt.Rows[0].ItemArray[3]; 
                // For example, outstanding 500 plus amount 1200 is 1700, which exceeds a limit of
                // 1500 and throws. With a limit of 2000, the method returns without error.
                if (outstanding_amount + amount > credit_limit)
                {
                    BusinessLogicCustomException blex = new BusinessLogicCustomException("Limit excceeded. Invoice cannot be saved.");
                    // The catch below receives this exception too, so the handler decides whether
                    // it leaves the method.
                    throw blex;  
                }
            }
            catch (Exception ex)
            {
                bool rethrow = false;
                rethrow = BusinessLogicExceptionHandler.HandleExcetion(ref ex);
                // When the handler returns false, the exception is dropped and the method returns
                // normally, just as if the invoice had passed the check.
                if (rethrow == true)
                {
                    throw ex;
                } 
            }
        }
    }
}
